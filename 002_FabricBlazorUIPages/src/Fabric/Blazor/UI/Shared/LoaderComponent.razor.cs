/*
 * Shows a centred pulsing loader while the injected loader service signals that work is in
 * progress. OnInitialized subscribes to the service's show and hide events. Each handler toggles
 * the visibility flag and re-renders. Dispose removes both handlers so the service no longer calls
 * into a disposed component.
 */
using System;
using Fabric.Services.LoaderService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Shared
{
    public class LoaderComponent : ComponentBase, IDisposable
    {
        #region Fields
        
        /// <summary>
        /// The flag starts false, so nothing renders until OnShow is raised.
        /// </summary>
        bool isVisible = false;
        #endregion

        #region Blazor Parameters
        [Inject]
        private ILoaderService LoaderService { get; set; }
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (isVisible)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "center-in-parent-loader");
                builder.OpenComponent<TelerikLoader>(2);
                builder.AddComponentParameter(3, "Size", "lg");
                builder.AddComponentParameter(4, "ThemeColor", "primary");
                builder.AddComponentParameter(5, "Type", LoaderType.Pulsing);
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        protected override void OnInitialized()
        {
            LoaderService.OnShow += ShowLoader;
            LoaderService.OnHide += HideLoader;
        }

        private void ShowLoader()
        {
            isVisible = true;
            // The event comes from the service rather than a UI event, so a re-render must be
            // requested explicitly.
            StateHasChanged();
        }

        private void HideLoader()
        {
            isVisible = false;
            StateHasChanged();
        }

        public void Dispose()
        {
            // Unsubscribing uses the same method groups that were added in OnInitialized.
            LoaderService.OnShow -= ShowLoader;
            LoaderService.OnHide -= HideLoader;
        }
    }
}
