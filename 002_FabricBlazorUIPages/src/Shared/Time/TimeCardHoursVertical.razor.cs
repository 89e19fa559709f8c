/*
 * Renders one hours-and-minutes value as two blocks inside an inner div, the bold hour count with
 * an h and the bold minute count with an m, followed by an optional label.
 */
using Fabric.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Fabric.Blazor.UI.Pages.Shared.Time;

public partial class TimeCardHoursVertical : ComponentBase
{
    [Parameter, EditorRequired]
    public TimeCardHours Value { get; set; }
    
    [Parameter]
    public string? InfoText { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tc-hours-breakdown-div");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "tc-hours-breakdown-inner-div");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "tc-hours-breakdown-hour-minute");
        builder.OpenElement(6, "div");
        builder.OpenElement(7, "strong");
        builder.AddContent(8, Value.HoursValue);
        builder.CloseElement();
        builder.CloseElement();
        // The unit letters are fixed markup, so they are neither localized nor styled through a
        // parameter.
        builder.AddMarkupContent(9, "<div>h</div>");
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "tc-hours-breakdown-hour-minute");
        builder.OpenElement(12, "div");
        builder.OpenElement(13, "strong");
        builder.AddContent(14, Value.MinutesValue);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(15, "<div>m</div>");
        builder.CloseElement();

        builder.CloseElement();

        // The label sits outside the inner div but inside the outer one, and is skipped when
        // InfoText is null.
        if (InfoText != null)
        {
            builder.OpenElement(16, "label");
            builder.AddContent(17, InfoText);
            builder.CloseElement();
        }

        builder.CloseElement();
    }
}
