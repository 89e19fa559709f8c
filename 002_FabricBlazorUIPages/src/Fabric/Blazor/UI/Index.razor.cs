/*
 * Page at the root route that either forwards to a start path or shows a menu of feature pages.
 * OnInitializedAsync decides between the two. If it navigates away, the menu flag stays false and
 * BuildRenderTree emits nothing. Otherwise the page renders a navigation bar, a provisioning panel
 * and one button per menu entry. The buttons stay disabled until the provisioning panel raises its
 * completion callback, which sets a flag and re-renders. The navigation bar's close button asks
 * the cascaded host to dismiss the UI.
 */
#nullable disable
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Fabric.Base;

namespace Fabric.Blazor.UI
{
    #pragma warning disable 1591

    [Route("/")]
    public class Index : ComponentBase
    {
        #region Blazor Parameters

        [CascadingParameter]
        public IBlazorHostAccess HostAccess { get; set; }

        [CascadingParameter]
        public string StartPath { get; set; }

        [Inject]
        NavigationManager NavigationManager { get; set; }

        #endregion

        #region Fields

        private bool _isMenuVisible;
        private bool _isProvisioned;

        /// <summary>
        /// Each entry pairs a route with its button caption; entries render in array order.
        /// </summary>
        private static readonly (string Path, string Text)[] MenuItems =
        {
            ("/cloudsettings", "Cloud Settings"),
            ("/schedules", "Schedules"),
            ("/sitehub", "SiteHub"),
            ("/timeoff", "Time Off"),
            ("/timecard", "Time Card"),
            ("/timesheet", "Timesheet"),
            ("/approvals", "Approvals"),
            ("/currentposition", "Current Position"),
            ("/help", "Help"),
            ("/settings", "Settings"),
            ("/geotrakker", "GeoTrakker"),
            ("/fieldnotes", "Field Notes"),
            ("/expenses", "Expenses"),
            ("/manage", "Manage"),
            ("/timeclock", "Time Clock"),
        };

        #endregion

        #region Rendering
        /// <summary>
        /// Renders the navigation bar, the provisioning panel and the menu buttons,
        /// which are enabled once provisioning has completed
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This flag stays false when initialization navigated to StartPath, so nothing is
            // rendered for a page that is being left.
            if (!_isMenuVisible)
            {
                return;
            }

            builder.OpenComponent<Shared.NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", "Menu");
            builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, HandleCloseButton));
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "style", "padding: 8px;");
            builder.OpenComponent<Pages.Provisioning.Provisioning>(5);
            builder.AddComponentParameter(6, "OnProvisioningComplete", EventCallback.Factory.Create(this, ProvisioningComplete));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            for (var i = 0; i < MenuItems.Length; i++)
            {
                var (path, text) = MenuItems[i];

                // Each iteration is wrapped in a region so the inner sequence numbers 0 to 6 can
                // repeat for every button without clashing with the outer numbers.
                builder.OpenRegion(8);
                if (i > 0)
                {
                    // A whitespace separator goes between buttons, so it is skipped before the
                    // first one.
                    builder.AddMarkupContent(0, "\n        ");
                }
                builder.OpenComponent<TelerikButton>(1);
                builder.AddComponentParameter(2, "FillMode", "flat");
                builder.AddComponentParameter(3, "ThemeColor", "primary");
                // All buttons render disabled until ProvisioningComplete sets the flag.
                builder.AddComponentParameter(4, "Enabled", _isProvisioned);
                // The lambda captures the per-iteration path, so each button navigates to its own
                // entry.
                builder.AddComponentParameter(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => NavigationManager.NavigateTo(path)));
                builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
                builder.CloseComponent();
                builder.CloseRegion();
            }
            builder.CloseElement();
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Navigates to the start path if one was given, otherwise shows the menu
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            // For example, "/timecard" causes a navigation, while null, an empty string or "/"
            // show the menu instead.
            if (!string.IsNullOrEmpty(StartPath) && StartPath != "/")
            {
                NavigationManager.NavigateTo(StartPath);
            }
            else
            {
                _isMenuVisible = true;
            }
            return base.OnInitializedAsync();
        }
        #endregion

        #region Event Handlers
        private void ProvisioningComplete()
        {
            _isProvisioned = true;
            // This requests a re-render so the buttons pick up their new enabled state.
            StateHasChanged();
        }

        private void HandleCloseButton()
        {
            // If no host was cascaded, the close button does nothing.
            HostAccess?.Dismiss();
        }
        #endregion
    }
}
