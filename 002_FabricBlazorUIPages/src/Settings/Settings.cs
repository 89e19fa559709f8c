/*
 * Renders the settings menu: a navigation bar whose close button dismisses the cascaded host,
 * followed by a list of tappable items. Some items appear only when the permission service or the
 * app preferences allow them. Tapping an item navigates to its page, and every title passes
 * through the localization service.
 */
namespace Fabric.Blazor.UI.Pages.Settings
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using System.Linq.Expressions;
    using Telerik.Blazor.Components;
    using Fabric.Blazor.UI.Shared;
    using Fabric.Services;
    using Fabric.Services.Interfaces;
    using Fabric.Blazor.UI.Components;
    using Refit;

    [Route("/settings")]
    public class Settings : ComponentBase
    {
        [CascadingParameter] public IBlazorHostAccess HostAccess { get; set; }

        [Inject] private IAppPrefsService _appPrefsService { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private INativeDataService _nativeDataService { get; set; }
        [Inject] private IUserPermissionService _userPermissionService { get; set; }
        [Inject] private ILocalizationService _localizationService { get; set; }

        public enum SettingType
        {
            General,
            Employees,
            Locations,
            CostCodes,
            Equipments,
            Notifications
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", L("Settings"));
            // HostAccess is cascaded and may be absent; in that case closing does nothing.
            builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, () => { HostAccess?.Dismiss(); }));
            builder.CloseComponent();

            // Each item takes a block of five sequence numbers (start to start+4). The starts 3,
            // 8, 14, 20, 25 and 30 therefore never overlap, and the separators at 13 and 19 fall
            // between them.
            if (_userPermissionService.CanManageApp)
                RenderSettingItem(builder, 3, SettingType.General, "General");

            RenderSettingItem(builder, 8, SettingType.Employees, "Employees");
            builder.AddMarkupContent(13, "\n");
            RenderSettingItem(builder, 14, SettingType.Locations, "Locations");
            builder.AddMarkupContent(19, "\n");
            RenderSettingItem(builder, 20, SettingType.CostCodes, "Cost Codes");

            if (_appPrefsService.UseEquipment)
                RenderSettingItem(builder, 25, SettingType.Equipments, "Equipment");

            // The Notifications item appears if the user may either view or edit notification
            // settings.
            if (_userPermissionService.CanViewNotificationSettings || _userPermissionService.CanEditNotificationSettings)
                RenderSettingItem(builder, 30, SettingType.Notifications, "Notifications");
        }

        /// <summary>
        /// Renders one clickable row using frame sequences sequence through sequence+4. The title
        /// is localized here, so callers pass the untranslated text.
        /// </summary>
        private void RenderSettingItem(RenderTreeBuilder builder, int sequence, SettingType type, string title)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "standard-listview-item");
            builder.AddAttribute(sequence + 2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => HandleButtonTapped(type)));
            builder.AddAttribute(sequence + 3, "b-2ztuaaypop");
            builder.AddContent(sequence + 4, L(title));
            builder.CloseElement();
        }

        /// <summary>
        /// General and Notifications have fixed routes. Every other type goes to a route carrying
        /// its enum integer; for example, CostCodes is 3, which gives "/settings/3/entity".
        /// </summary>
        void HandleButtonTapped(SettingType type)
        {
            switch(type)
            {
                case SettingType.General:
                    _navigationManager.NavigateTo("/settings/general");
                    break;

                case SettingType.Notifications:
                    _navigationManager.NavigateTo("/settings/notifications");
                    break;

                default:
                    _navigationManager.NavigateTo($"/settings/{(int)type}/entity");
                    break;
            }
        }

        /// <summary>
        /// Shorthand that passes the text and any format arguments to the localization service.
        /// </summary>
        string L(string s, params object[] args) => _localizationService.Localize(s, args);
    }
}
