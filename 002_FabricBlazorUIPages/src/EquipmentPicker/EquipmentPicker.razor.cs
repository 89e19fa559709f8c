/*
 * Shows a modal window for picking equipment by one of several routes: recents, the full equipment
 * list, or equipment groups when any non-empty ones exist. Open rebuilds the menu view model and
 * shows the window. Clicking a menu row sets one visibility flag, so the next render replaces the
 * menu with the matching child picker. Each child reports its choice through
 * HandleEquipmentSelected, which records the choice as recent, closes the window and raises
 * OnSelected. A child's OnClose clears its flag, which returns the window to the menu.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Fabric.ViewModels.Utils;
using Fabric.Model;
using Fabric.Services;
using Fabric.Blazor.UI.Shared;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.EquipmentPicker;

public class EquipmentPicker : ComponentBase
{
    /// <summary>
    /// Holds the menu rows and which child picker is showing. The content fragment checks the flags
    /// in the order recents, groups, equipment, so the first true flag wins, and the menu shows
    /// only while all three are false.
    /// </summary>
    private class RootViewModel
    {
        public bool IsRecentsVisible { get; set; } = false;
        public bool IsGroupsVisible { get; set; } = false;
        public bool IsEquipmentVisible { get; set; } = false;
        public List<ListItemViewModel> ListItems = new List<ListItemViewModel>();
    }

    /// <summary>
    /// One menu row. Action runs when the row is clicked, and IsNextIconVisible adds a chevron on
    /// the right.
    /// </summary>
    private class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public Action Action { get; set; } = delegate { };
        public bool IsNextIconVisible { get; set; } = false;
    }

    [Inject]
    private IDeviceInfoService DeviceInfoService { get; set; }

    [Inject]
    private INativeDataService NativeDataService { get; set; }

    [Inject]
    private IAppPrefsService AppPrefsService { get; set; }

    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    [Parameter]
    public bool MultiSelectEquipment { get; set; } = true;

    [Parameter]
    public EventCallback<List<Guid>> OnSelected { get; set; }

    [Parameter]
    public List<Guid> PreviousSelectedGuids { get; set; }

    /// <summary>
    /// Only CreateViewModels assigns this, and only Open calls it, so every opening starts with all
    /// flags false and lands on the menu.
    /// </summary>
    private RootViewModel _viewModel = null!;

    /// <summary>
    /// Bound two-way to the window's Visible parameter. The VisibleChanged callback writes here
    /// when the window changes its own visibility.
    /// </summary>
    private bool _isOpen { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikWindow>(0);
        builder.AddComponentParameter(1, "Class", "no-padding-window standard-background-color");
        builder.AddComponentParameter(2, "Modal", true);
        builder.AddComponentParameter(3, "Width", "400px");
        builder.AddComponentParameter(4, "Height", "800px");
        // Tablets get a 400 by 800 window that the user can maximize. Other devices open it
        // already maximized.
        builder.AddComponentParameter(5, "State", DeviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
        builder.AddComponentParameter(6, "Visible", _isOpen);
        builder.AddComponentParameter(7, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => _isOpen = value));
        // The Maximize action is added only on tablets, because on other devices the window
        // already starts maximized.
        builder.AddAttribute(8, "WindowActions", (RenderFragment)(actions =>
        {
            if (DeviceInfoService.IsTablet)
            {
                actions.OpenComponent<WindowAction>(9);
                actions.AddComponentParameter(10, "Name", "Maximize");
                actions.CloseComponent();
            }
        }));
        builder.AddAttribute(11, "WindowContent", (RenderFragment)(content =>
        {
            // Each child branch returns early, so at most one child picker renders and the
            // navigation bar and menu stay hidden while it shows.
            if (_viewModel.IsRecentsVisible)
            {
                content.OpenComponent<EquipmentPickerRecents>(12);
                content.AddComponentParameter(13, "MultiSelectEquipment", MultiSelectEquipment);
                // All three children share HandleEquipmentSelected and receive the same
                // MultiSelectEquipment and PreviousSelectedGuids values passed to this component.
                content.AddComponentParameter(14, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEquipmentSelected));
                content.AddComponentParameter(15, "OnClose", EventCallback.Factory.Create(this, () => _viewModel.IsRecentsVisible = false));
                content.AddComponentParameter(16, "PreviousSelectedGuids", PreviousSelectedGuids);
                content.CloseComponent();
                return;
            }

            if (_viewModel.IsGroupsVisible)
            {
                content.OpenComponent<EquipmentPickerGroups>(17);
                content.AddComponentParameter(18, "MultiSelectEquipment", MultiSelectEquipment);
                content.AddComponentParameter(19, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEquipmentSelected));
                content.AddComponentParameter(20, "OnClose", EventCallback.Factory.Create(this, () => _viewModel.IsGroupsVisible = false));
                content.AddComponentParameter(21, "PreviousSelectedGuids", PreviousSelectedGuids);
                content.CloseComponent();
                return;
            }

            if (_viewModel.IsEquipmentVisible)
            {
                content.OpenComponent<EquipmentPickerEquipment>(22);
                content.AddComponentParameter(23, "MultiSelectEquipment", MultiSelectEquipment);
                content.AddComponentParameter(24, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEquipmentSelected));
                content.AddComponentParameter(25, "OnClose", EventCallback.Factory.Create(this, () => _viewModel.IsEquipmentVisible = false));
                content.AddComponentParameter(26, "PreviousSelectedGuids", PreviousSelectedGuids);
                content.CloseComponent();
                return;
            }

            content.OpenComponent<NavigationBar>(27);
            content.AddComponentParameter(28, "Title", L("Equipment"));
            content.AddComponentParameter(29, "OnClose", EventCallback.Factory.Create(this, Close));
            content.CloseComponent();

            // Each row renders as a clickable div. The onclick callback is created with this
            // component as receiver, so Blazor re-renders the component after Action flips a flag,
            // and the chosen child picker appears.
            content.OpenComponent<TelerikListView<ListItemViewModel>>(31);
            content.AddComponentParameter(32, "Data", _viewModel.ListItems);
            content.AddComponentParameter(33, "Class", "standard-listview");
            content.AddComponentParameter(34, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder =>
            {
                itemBuilder.OpenElement(35, "div");
                itemBuilder.AddAttribute(36, "class", "picker-listview-item");
                itemBuilder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => item.Action()));

                itemBuilder.OpenElement(38, "div");
                itemBuilder.AddAttribute(39, "class", "entity-label");
                itemBuilder.AddContent(40, item.Title);
                itemBuilder.CloseElement();

                // All three rows set this to true, so each row shows a chevron.
                if (item.IsNextIconVisible)
                {
                    itemBuilder.OpenElement(41, "div");
                    itemBuilder.AddAttribute(42, "class", "entity-icon");
                    itemBuilder.OpenComponent<TelerikSvgIcon>(43);
                    itemBuilder.AddComponentParameter(44, "Icon", (ISvgIcon)SvgIcon.ChevronRight);
                    itemBuilder.AddComponentParameter(45, "Size", "lg");
                    itemBuilder.CloseComponent();
                    itemBuilder.CloseElement();
                }

                itemBuilder.CloseElement();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void CreateViewModels()
    {
        _viewModel = new RootViewModel();

        // Recents and Equipment are always listed in that order. The Groups row is appended after
        // them only under the check below.
        _viewModel.ListItems.AddRange([
            new ListItemViewModel
            {
                Title = L("Recents"),
                IsNextIconVisible = true,
                Action = () =>
                {
                    _viewModel.IsRecentsVisible = true;
                }
            },
            new ListItemViewModel
            {
                Title = L("Equipment"),
                IsNextIconVisible = true,
                Action = () =>
                {
                    _viewModel.IsEquipmentVisible = true;
                }
            }
        ]);

        // The Groups row appears only when the data service reports non-empty equipment groups.
        // The check runs on each Open, so groups created between openings are picked up.
        if(NativeDataService.ThereAreNonEmptyGroupsWithKind(Constants.EntityTypes.Equipment))
        {
            _viewModel.ListItems.Add(
                new ListItemViewModel
                {
                    Title = L("Groups"),
                    IsNextIconVisible = true,
                    Action = () =>
                    {
                        _viewModel.IsGroupsVisible = true;
                    }
                });
        }
    }

    /// <summary>
    /// Sets the flag first, then rebuilds the rows, then re-renders. This way the window shows a
    /// fresh menu at the root level instead of whichever child was last open.
    /// </summary>
    public void Open()
    {
        _isOpen = true;
        CreateViewModels();
        StateHasChanged();
    }

    /// <summary>
    /// Hides the window but leaves the view model as it is. The next Open replaces the view model
    /// anyway.
    /// </summary>
    private void Close()
    {
        _isOpen = false;
        StateHasChanged();
    }

    /// <summary>
    /// First saves the selection to recents, then hides the window, then notifies the parent. By
    /// the time the parent's handler runs, the picker is already closed and the recents list
    /// already includes the new selection.
    /// </summary>
    private async Task HandleEquipmentSelected(List<Guid> selectedGuids)
    {
        NativeDataService.AddRecentEntities(Constants.EntityTypes.Equipment, selectedGuids);
        Close();
        await OnSelected.InvokeAsync(selectedGuids);
    }

    /// <summary>
    /// Passes the key and any format arguments to the localization service. Every call in this
    /// component passes a key with no arguments.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
