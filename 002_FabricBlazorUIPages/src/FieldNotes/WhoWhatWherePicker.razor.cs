/*
 * A modal Telerik window that lets the user pick an employee, location, cost code or equipment
 * item for a field note. Open rebuilds the root menu rows and shows the window. The menu offers a
 * shortcut to the signed-in user, plus their current location and cost code when their latest
 * event allows, and rows that switch the window to a sub-picker. Five visibility flags decide the
 * window content: BuildWindowContent renders the first flag that is set, otherwise the root menu.
 * Every selection path ends in CloseAndReturnSelected, which ignores an empty Guid, records the
 * entity as recent, closes the window and raises OnSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Fabric.ViewModels.Utils;
using Fabric.Blazor.UI.Pages.CostCodePicker;
using Fabric.Blazor.UI.Pages.EmployeePicker;
using Fabric.Blazor.UI.Pages.EquipmentPicker;
using Fabric.Blazor.UI.Pages.LocationPicker;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using static Fabric.Blazor.UI.Pages.FieldNotes.FieldNotes;

namespace Fabric.Blazor.UI.Pages.FieldNotes;

/// <summary>
/// Besides being embedded, the component can be reached directly at this route.
/// </summary>
[Route("/fieldnotes/whowhatwhere")]
public class WhoWhatWherePicker : ComponentBase
{
    List<ListItemViewModel> _listItems = new();
    /// <summary>
    /// Root menu rows set these flags, and a sub-picker's back button or a selection clears them.
    /// The root menu renders only when all five are false, so clicking sets one at a time.
    /// </summary>
    bool _isRecentsVisible;
    bool _isEmployeesVisible;
    bool _isLocationsVisible;
    bool _isCostCodesVisible;
    bool _isEquipmentVisible;
    /// <summary>
    /// Mirrors the Telerik window's visibility. It is kept in sync through VisibleChanged and set
    /// by Open and Close.
    /// </summary>
    bool _isOpen = false;

    /// <summary>
    /// For notifications
    /// </summary>
    [CascadingParameter] public TelerikNotification NotificationService { get; set; } = null!;

    /// <summary>
    /// Fires when the user selects an employee, location, cost code or equipment.  The kind of entity is also recorded.
    /// </summary>
    [Parameter]
    public EventCallback<(Guid, NoteEntityKind)> OnSelected { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikWindow>(0);
        builder.AddComponentParameter(1, "Class", "no-padding-window standard-background-color");
        builder.AddComponentParameter(2, "Modal", true);
        builder.AddComponentParameter(3, "Width", "400px");
        builder.AddComponentParameter(4, "Height", "800px");
        // On tablets the window opens at 400x800 with a Maximize action. On other devices it
        // starts maximized and has no actions.
        builder.AddComponentParameter(5, "State", DeviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
        builder.AddComponentParameter(6, "Visible", _isOpen);
        // Two-way binding, so closing the window from its own chrome also clears _isOpen.
        builder.AddComponentParameter(7, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isOpen = value; }));
        builder.AddComponentParameter(8, "WindowActions", (RenderFragment)(actions =>
        {
            if (DeviceInfoService.IsTablet)
            {
                actions.OpenComponent<WindowAction>(9);
                actions.AddComponentParameter(10, "Name", "Maximize");
                actions.CloseComponent();
            }
        }));
        // Passed as a method group, so the content is re-evaluated on every render and a flag
        // change swaps the view.
        builder.AddComponentParameter(11, "WindowContent", (RenderFragment)BuildWindowContent);
        builder.CloseComponent();
    }

    void BuildWindowContent(RenderTreeBuilder content)
    {
        // The checks run in a fixed order: recents, employees, locations, cost codes, then
        // equipment. If several flags were set, only the first in this order would render.
        if (_isRecentsVisible)
        {
            content.OpenComponent<RecentsPicker>(12);
            content.AddComponentParameter(13, "OnSelected",
                EventCallback.Factory.Create<(Guid, NoteEntityKind)>(this, args => HandleRecentsSelected(args.Item1, args.Item2)));
            // Back only clears the flag, which returns to the root menu without closing the
            // window.
            content.AddComponentParameter(14, "OnClose", EventCallback.Factory.Create(this, () => { _isRecentsVisible = false; }));
            content.CloseComponent();
            return;
        }

        if (_isEmployeesVisible)
        {
            content.OpenComponent<EmployeePickerEmployees>(15);
            // These pickers report a list of Guids. The handlers use only the first one.
            content.AddComponentParameter(16, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEmployeeSelected));
            content.AddComponentParameter(17, "OnClose", EventCallback.Factory.Create(this, () => { _isEmployeesVisible = false; }));
            content.CloseComponent();
            return;
        }

        if (_isLocationsVisible)
        {
            content.OpenComponent<LocationPickerLocations>(18);
            content.AddComponentParameter(19, "OnSelected", EventCallback.Factory.Create<Guid>(this, HandleLocationSelected));
            content.AddComponentParameter(20, "OnClose", EventCallback.Factory.Create(this, () => { _isLocationsVisible = false; }));
            content.AddComponentParameter(21, "NavigationMode", "NavigationBar.Modes.Back");
            content.CloseComponent();
            return;
        }

        if (_isCostCodesVisible)
        {
            content.OpenComponent<CostCodePickerCostCodes>(22);
            content.AddComponentParameter(23, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleCostCodeSelected));
            content.AddComponentParameter(24, "OnClose", EventCallback.Factory.Create(this, () => { _isCostCodesVisible = false; }));
            content.CloseComponent();
            return;
        }

        if (_isEquipmentVisible)
        {
            content.OpenComponent<EquipmentPickerEquipment>(25);
            content.AddComponentParameter(26, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEquipmentSelected));
            content.AddComponentParameter(27, "OnClose", EventCallback.Factory.Create(this, () => { _isEquipmentVisible = false; }));
            content.CloseComponent();
            return;
        }

        content.OpenComponent<NavigationBar>(28);
        content.AddComponentParameter(29, "Title", L("Who/What/Where"));
        content.AddComponentParameter(30, "Mode", NavigationBar.Modes.Close);
        // The root menu's close button navigates back in browser history through JS interop
        // instead of calling Close.
        content.AddComponentParameter(31, "OnClose",
            EventCallback.Factory.Create(this, async () => await JSRuntime.InvokeVoidAsync("history.back")));
        content.CloseComponent();

        content.OpenComponent<TelerikListView<ListItemViewModel>>(32);
        content.AddComponentParameter(33, "Data", _listItems);
        content.AddComponentParameter(34, "Class", "standard-listview");
        content.AddComponentParameter(35, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder =>
        {
            itemBuilder.OpenElement(36, "div");
            itemBuilder.AddAttribute(37, "class", "picker-listview-item");
            itemBuilder.AddAttribute(38, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => { item.Action.Invoke(); }));
            itemBuilder.OpenElement(39, "div");
            itemBuilder.AddAttribute(40, "class", "entity-label");
            itemBuilder.AddContent(41, item.Title);
            itemBuilder.CloseElement();
            // The chevron appears only on rows that lead to a sub-picker.
            if (item.IsNextIconVisible)
            {
                itemBuilder.OpenElement(42, "div");
                itemBuilder.AddAttribute(43, "class", "entity-icon");
                itemBuilder.OpenComponent<TelerikSvgIcon>(44);
                itemBuilder.AddComponentParameter(45, "Icon", SvgIcon.ChevronRight);
                itemBuilder.AddComponentParameter(46, "Size", "lg");
                itemBuilder.CloseComponent();
                itemBuilder.CloseElement();
            }
            itemBuilder.CloseElement();
        }));
        content.CloseComponent();
    }

    void CreateViewModels()
    {
        var rows = new List<ListItemViewModel>();

        // The "Me" row always comes first and selects the employee Guid held in app preferences.
        rows.Add(new()
        {
            Title = $"{L("Me")} ({AppPrefsService.EmployeeName})",
            IsNextIconVisible = false,
            Action = async () => await CloseAndReturnSelected(NoteEntityKind.Employee, AppPrefsService.EmployeeGuid)
        });
        // Location and cost code shortcuts are added only when the latest event has a non-empty
        // cost code that is neither the meal-break nor the clock-out code. For example, if the
        // last event was a clock-out, only "Me" precedes the navigation rows.
        var mostRecentEvent = NativeDataService.GetMostRecentEventForEmployee(AppPrefsService.EmployeeGuid);
        if (mostRecentEvent != null && mostRecentEvent.CostCodeGuid != Guid.Empty &&
            mostRecentEvent.CostCodeGuid != Constants.MealBreakCostCodeGuid &&
            mostRecentEvent.CostCodeGuid != Constants.ClockOutCostCodeGuid)
        {
            rows.Add(new()
            {
                Title = $"{L("My location")} ({mostRecentEvent.LocationName})",
                IsNextIconVisible = false,
                Action = async () => await CloseAndReturnSelected(NoteEntityKind.Location, mostRecentEvent.LocationGuid)
            });
            rows.Add(new()
            {
                Title = $"{L("My cost code")} ({mostRecentEvent.CostCodeName})",
                IsNextIconVisible = false,
                Action = async () => await CloseAndReturnSelected(NoteEntityKind.CostCode, mostRecentEvent.CostCodeGuid)
            });
        }

        rows.AddRange(new[]
        {
            new ListItemViewModel {Title = L("Recents"), IsNextIconVisible = true, Action = () => _isRecentsVisible = true},
            new ListItemViewModel {Title = L("Employees"), IsNextIconVisible = true, Action = () => _isEmployeesVisible = true},
            new ListItemViewModel {Title = L("Locations"), IsNextIconVisible = true, Action = () => _isLocationsVisible = true},
            new ListItemViewModel {Title = L("Cost Codes"), IsNextIconVisible = true, Action = () => _isCostCodesVisible = true},
        });

        // The Equipment row is appended last, and only when preferences enable equipment.
        if (AppPrefsService.UseEquipment)
        {
            rows.Add(new ListItemViewModel
            {
                Title = L("Equipment"),
                IsNextIconVisible = true,
                Action = () => _isEquipmentVisible = true
            });
        }

        // Clears and refills the same list object that the list view receives as Data, so repeated
        // Open calls replace the rows rather than appending to them.
        _listItems.Clear();
        _listItems.AddRange(rows);
    }

    /// <summary>
    /// Rebuilds the rows each time, so the location and cost code shortcuts reflect the latest
    /// event. StateHasChanged is needed because a caller, not a UI event, triggers this.
    /// </summary>
    public void Open()
    {
        _isOpen = true;
        CreateViewModels();
        StateHasChanged();
    }

    void Close()
    {
        _isOpen = false;
        StateHasChanged();
    }

    private async Task HandleEmployeeSelected(List<Guid> selectedGuids)
    {
        // An empty selection is ignored, and the sub-picker stays on screen.
        if (selectedGuids.Count > 0)
        {
            _isEmployeesVisible = false;
            await CloseAndReturnSelected(NoteEntityKind.Employee, selectedGuids.First());
        }
    }

    private async Task HandleLocationSelected(Guid selectedGuid)
    {
        // The flag is cleared even for an empty Guid. In that case CloseAndReturnSelected does
        // nothing and the root menu shows again.
        _isLocationsVisible = false;
        await CloseAndReturnSelected(NoteEntityKind.Location, selectedGuid);
    }

    private async Task HandleCostCodeSelected(List<Guid> selectedGuids)
    {
        if (selectedGuids.Count > 0)
        {
            _isCostCodesVisible = false;
            await CloseAndReturnSelected(NoteEntityKind.CostCode, selectedGuids.First());
        }
    }

    private async Task HandleEquipmentSelected(List<Guid> selectedGuids)
    {
        if (selectedGuids.Count > 0)
        {
            _isEquipmentVisible = false;
            await CloseAndReturnSelected(NoteEntityKind.Equipment, selectedGuids.First());
        }
    }

    private async Task HandleRecentsSelected(Guid selectedGuid, NoteEntityKind kind)
    {
        _isRecentsVisible = false;
        await CloseAndReturnSelected(kind, selectedGuid);
    }

    private async Task CloseAndReturnSelected(NoteEntityKind kind, Guid selectedGuid)
    {
        // An empty Guid records nothing, leaves the window open and raises no event.
        if (selectedGuid != Guid.Empty)
        {
            // The kind is stored as an int alongside the Guid. RecentsPicker reads these entries
            // back and casts the stored kind to NoteEntityKind.
            NativeDataService.AddRecentEntities((int)kind, new List<Guid> { selectedGuid });
            // The window is closed before OnSelected fires, so it is already hidden while the
            // parent handles the selection.
            Close();
            await OnSelected.InvokeAsync((selectedGuid, kind));
        }
    }

    /// <summary>
    /// Makes life a little easier.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    [Inject] private INativeDataService NativeDataService { get; set; } = null!;
    [Inject] private IAppPrefsService AppPrefsService { get; set; } = null!;
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;

    /// <summary>
    /// A root menu row. Action defaults to a no-op, so clicking a row that never set one does
    /// nothing.
    /// </summary>
    private class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public bool IsNextIconVisible { get; set; }
        public Action Action { get; set; } = () => { };
    }
}
