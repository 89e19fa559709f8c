/*
 * Builds the manage menu directly in a render tree. It starts with a navigation bar whose close
 * action goes through the cascaded host, followed by one clickable row for each entity kind the
 * current user may see. Each row comes from RenderEntityLink, which navigates to
 * /manage/entity-list/{n} using the number the caller passes. Permission checks and the equipment
 * preference decide which rows appear. A second block of group rows follows a spacer only when the
 * user can edit groups. All visible text passes through the localization service.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.Manage
{
    [Route("/manage")]
    public class Manage : ComponentBase
    {
        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", L("Manage"));
            // HostAccess is cascaded and may be absent, so the close button does nothing when no
            // host supplies it.
            builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, () => { HostAccess?.Dismiss(); }));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "<div class=\"height-20\"></div>");

            // Each RenderEntityLink call uses eleven sequence numbers, base through base+10, so
            // the bases are spaced at least eleven apart. Employees uses 4 to 14 and Locations
            // starts at 16, which keeps every frame's sequence distinct for diffing.
            if (_userPermissionService.CanReadEmployee)
            {
                RenderEntityLink(builder, 4, 1, L("Employees"));
            }
            if (_userPermissionService.CanReadLocation)
            {
                RenderEntityLink(builder, 16, 2, L("Locations"));
            }
            if (_userPermissionService.CanReadCostCode)
            {
                RenderEntityLink(builder, 28, 3, L("Cost Codes"));
            }
            if (_appPrefsService.UseEquipment)
            {
                RenderEntityLink(builder, 40, 4, L("Equipment"));
            }
            // Group rows need group-edit permission. Equipment Groups also needs the equipment
            // preference, matching the condition on the Equipment row above.
            if (_userPermissionService.CanEditGroup)
            {
                builder.AddMarkupContent(52, "<div class=\"height-20\"></div>");
                RenderEntityLink(builder, 53, 5, L("Crews"));
                RenderEntityLink(builder, 66, 6, L("Location Groups"));
                RenderEntityLink(builder, 79, 7, L("Cost Codes Groups"));
                if (_appPrefsService.UseEquipment)
                {
                    RenderEntityLink(builder, 91, 8, L("Equipment Groups"));
                }
            }
        }

        /// <summary>
        /// Emits one row: an outer div whose click navigates to the entity list for entityType,
        /// holding a label div and a chevron icon div. For example, entityType 3 navigates to
        /// /manage/entity-list/3. It uses eleven sequence slots starting at the given base, so
        /// callers must leave that range free.
        /// </summary>
        private void RenderEntityLink(RenderTreeBuilder builder, int sequence, int entityType, string label)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "standard-listview-item picker-listview-item");
            builder.AddAttribute(sequence + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => _navigationManager.NavigateTo($"/manage/entity-list/{entityType}")));

            builder.OpenElement(sequence + 3, "div");
            builder.AddAttribute(sequence + 4, "class", "entity-label");
            builder.AddContent(sequence + 5, label);
            builder.CloseElement();

            builder.OpenElement(sequence + 6, "div");
            builder.AddAttribute(sequence + 7, "class", "entity-icon");
            builder.OpenComponent<TelerikSvgIcon>(sequence + 8);
            builder.AddComponentParameter(sequence + 9, "Icon", SvgIcon.ChevronRight);
            builder.AddComponentParameter(sequence + 10, "Size", "lg");
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        #endregion
        #region Localization
        /// <summary>
        /// Passes the key and any format arguments straight to the localization service.
        /// </summary>
        private string L(string s, params object[] args) => _localizationService.Localize(s, args);
        #endregion
        #region Injections

        [CascadingParameter] public IBlazorHostAccess HostAccess { get; set; }

        [Inject] private IAppPrefsService _appPrefsService { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private IUserPermissionService _userPermissionService { get; set; }
        [Inject] private ILocalizationService _localizationService { get; set; }

        #endregion
    }
}
