/*
 * Shows one image under a navigation bar titled "Attachment". After the first render it calls the
 * JavaScript function enablePanZoom on the image's container. Closing the bar invokes the parent's
 * OnClose.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Fabric.Blazor.UI.Pages.SiteHub;

public class SiteHubImageViewer : ComponentBase
{
    [Inject] private ILocalizationService _localizationService { get; set; } = default!;
    [Inject] private IJSRuntime JS { get; set; } = default!;

    [Parameter] public EventCallback OnClose { get; set; }
    [Parameter] public required string Image { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Attachment"));
        // Wraps the parent's callback so the bar's close action reaches the parent.
        builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "image-container");
        // This id is passed to enablePanZoom below, so the two must match.
        builder.AddAttribute(6, "id", "imageContainer");
        builder.OpenElement(7, "img");
        builder.AddAttribute(8, "class", "center-fit");
        builder.AddAttribute(9, "src", Image);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender)
        {
            // Runs only after the first render, once the container exists in the page. Later
            // renders reuse the same element.
            await JS.InvokeVoidAsync("enablePanZoom", "imageContainer");
        }
    }

    private string L(string s, params object[] args) => _localizationService.Localize(s, args);
}
