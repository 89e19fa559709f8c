/*
 * Wraps caller-supplied header and content fragments in a single-item Telerik panel bar with a
 * fixed pair of CSS classes. This gives a details section that can be expanded and collapsed.
 */
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Shared;

public class DetailsPanelBar : ComponentBase
{
    [Parameter]
    [EditorRequired]
    public RenderFragment PanelHeaderTemplate { get; set; }

    [Parameter]
    [EditorRequired]
    public RenderFragment PanelContentTemplate { get; set; }

    /// <summary>
    /// Holds exactly one placeholder item, so the data-bound panel bar renders exactly one panel.
    /// The item itself is never read, and adding items would repeat the same header and content.
    /// </summary>
    private System.Collections.Generic.List<object> _dummyList = new System.Collections.Generic.List<object>() { new object() };

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Telerik.Blazor.Components.TelerikPanelBar>(0);
        __builder.AddComponentParameter(1, "Data", (System.Collections.Generic.IEnumerable<object>)_dummyList);
        __builder.AddComponentParameter(2, "Class", "timecard-punch-hours-container custom-panelbar-bg");
        __builder.AddAttribute(3, "PanelBarBindings", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 => {
            __builder2.OpenComponent<Telerik.Blazor.Components.PanelBarBinding>(4);
            // The data item passed to each template is ignored, so every panel shows the same
            // parameter fragments regardless of which item it belongs to.
            __builder2.AddAttribute(5, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment<object>)((object? another_name) => __builder3 => {
                __builder3.AddContent(6, PanelHeaderTemplate);
            }));
            __builder2.AddAttribute(7, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment<object>)((object? another_name) => __builder3 => {
                __builder3.AddContent(8, PanelContentTemplate);
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}
