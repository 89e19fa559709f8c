/*
 * Lays out four TimeCardHoursVertical blocks in one container, one each for RegularHours,
 * Overtime1Hours, Overtime2Hours and BreakHours, labelled with the localized texts Reg, OT1, OT2
 * and Unp.
 */
using Fabric.Services;
using Fabric.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Fabric.Blazor.UI.Pages.Shared.Time;

public partial class TimeCardHoursBreakdown : ComponentBase
{
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;

    [Parameter] public TimeCardHours RegularHours { get; set; }
    [Parameter] public TimeCardHours Overtime1Hours { get; set; }
    [Parameter] public TimeCardHours Overtime2Hours { get; set; }
    [Parameter] public TimeCardHours BreakHours { get; set; }
    [Parameter] public bool ShouldRenderYellowBackground { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // ShouldRenderYellowBackground only adds the totalhours-panelbar-content class; the base
        // class is always kept.
        builder.AddAttribute(1, "class", ShouldRenderYellowBackground
            ? "time-card-hours-breakdown totalhours-panelbar-content"
            : "time-card-hours-breakdown");

        RenderHours(builder, 2, RegularHours, L("Reg"));
        RenderHours(builder, 3, Overtime1Hours, L("OT1"));
        RenderHours(builder, 4, Overtime2Hours, L("OT2"));
        RenderHours(builder, 5, BreakHours, L("Unp"));

        builder.CloseElement();
    }

    /// <summary>
    /// Wrapping each child in a region lets every call reuse sequence numbers 0 to 2, while the
    /// callers pass distinct outer numbers 2 to 5.
    /// </summary>
    private static void RenderHours(RenderTreeBuilder builder, int sequence, TimeCardHours value, string infoText)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TimeCardHoursVertical>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "InfoText", infoText);
        builder.CloseComponent();
        builder.CloseRegion();
    }
    
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);
}
