/*
 * Renders one hours-and-minutes value on a single row: an optional prefix, then the hour count
 * followed by h and the minute count followed by m, each pair in its own div. Callers style the
 * prefix, the numbers and the unit letters through the three class parameters, and can switch the
 * row to the disabled class when the total is zero.
 */
using Fabric.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Fabric.Blazor.UI.Pages.Shared.Time;

public partial class TimeCardHoursHorizontal : ComponentBase
{
    [Parameter, EditorRequired]
    public TimeCardHours Value { get; set; }
    
    [Parameter]
    public string? PrefixText { get; set; }
    
    [Parameter]
    public string? TimeLabelClass { get; set; }

    [Parameter] 
    public string? ValueLabelClass { get; set; }

    [Parameter]
    public string? PretextLabelClass { get; set; }
    
    // If this evaluates to true during a Zero Total Hours condition, we'll change the color to grey
    [Parameter]
    public Func<bool> DoGrey { get; set; } = () => false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Because of the short-circuit, DoGrey is called only when Value reports a zero total; if
        // either is false the normal class is used.
        builder.AddAttribute(1, "class", Value.IsZeroTotalTime && DoGrey()
            ? "time-card-day-item-disabled"
            : "time-card-day-item");

        // The prefix div is left out when PrefixText is null; an empty string still renders it.
        if (PrefixText != null)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", PretextLabelClass);
            builder.AddContent(4, PrefixText);
            builder.CloseElement();
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "tc-hours-breakdown-hour-minute");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", ValueLabelClass);
        // The hour and minute numbers share ValueLabelClass, and both unit letters share
        // TimeLabelClass.
        builder.AddContent(9, Value.HoursValue);
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", TimeLabelClass);
        builder.AddContent(12, "h");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "tc-hours-breakdown-hour-minute");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", ValueLabelClass);
        builder.AddContent(17, Value.MinutesValue);
        builder.CloseElement();
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", TimeLabelClass);
        builder.AddContent(20, "m");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
