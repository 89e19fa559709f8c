/*
 * Builds a menu for picking employees. Its entries either select the current user directly or set
 * a flag that switches the view to a recents, employees or crews sub-list. Open rebuilds the view
 * model from the parameters and injected services each time, then re-renders. A selection is saved
 * as recent employees, closes the picker and is passed on to OnSelected.
 */
using Microsoft.AspNetCore.Components;
using Fabric.Services;
using Fabric.Model.DataObjects;
using EntityTypes = Fabric.ViewModels.Utils.Constants.EntityTypes;

namespace Fabric.Blazor.UI.Pages.EmployeePicker;

public partial class EmployeePicker
{
    /// <summary>
    /// Holds the sub-list visibility flags and the top-level entries; a new instance is made on
    /// every Open, so the flags and entries start fresh each time.
    /// </summary>
    private class RootViewModel
    {
        public bool IsRecentsVisible { get; set; }
        public bool IsCrewVisible { get; set; }
        public bool IsEmployeesVisible { get; set; }
        public List<ListItemViewModel> ListItems=new();
    }

    /// <summary>
    /// One menu entry: its label, whether a next arrow shows, and what runs when it is chosen; the
    /// default Action does nothing.
    /// </summary>
    private class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public bool IsNextIconVisible { get; set; }
        public Action Action { get; set; } = (() => { });
    }
    
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; } = null!;
    [Inject] private INativeDataService NativeDataService { get; set; } = null!;
    [Inject] private IAppPrefsService AppPrefsService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;
    
    [Parameter] public bool MultiSelectEmployees { get; set; } = true;
    [Parameter] public bool IncludeMeOption { get; set; } = true;
    [Parameter] public EventCallback<List<Guid>> OnSelected { get; set; }

    [Parameter]
    public Func<Employee, bool> Filter { get; set; } = (_ => true);
    
    [Parameter] public List<Guid>? PreviousSelectedGuids { get; set; }

    private bool _isOpen;
    private RootViewModel _viewModel=null!;
    /// <summary>
    /// CreateViewModel compares Filter against this delegate by reference to decide whether
    /// employee groups are gathered.
    /// </summary>
    private static Func<Employee, bool> _defaultFilter = _ => true;

    /// <summary>
    /// Entries are added in a fixed order: Me (when enabled), Recents, Employees, then Crews when
    /// at least one group qualifies.
    /// </summary>
    private void CreateViewModel()
    {
        _viewModel = new RootViewModel();
        if (IncludeMeOption)
        {
            _viewModel.ListItems.Add(new ListItemViewModel
            {
                Title = $"{L("Me")} ({AppPrefsService.EmployeeName})",
                IsNextIconVisible = false,
                Action = async () =>
                {
                    // Choosing Me selects only the current user's GUID, as a one-item list.
                    await HandleEmployeeSelected(new List<Guid> { AppPrefsService.EmployeeGuid });
                }
            });
        }
        _viewModel.ListItems.AddRange([
            new ListItemViewModel
            {
                Title = L("Recents"),
                IsNextIconVisible = true,
                Action = () => { _viewModel.IsRecentsVisible = true; }
            },
            new ListItemViewModel
            {
                Title = L("Employees"),
                IsNextIconVisible = true,
                Action = () => { _viewModel.IsEmployeesVisible = true; }
            }
        ]);
        // Groups are only examined when some employee group has members.
        if(NativeDataService.ThereAreNonEmptyGroupsWithKind(EntityTypes.Employee))
        {
            var groups = new List<Group>();
            // When Filter is the same delegate as _defaultFilter, groups stays empty and no Crews
            // entry is added.
            if (Filter != _defaultFilter)
            {
                foreach (var group in NativeDataService.FetchEmployeeGroups())
                {
                    // A group is kept if any one of its employees passes Filter; for example, a
                    // crew of three where only one matches is still kept.
                    if (NativeDataService.FetchEmployeesInGroup(group.GroupGuid)
                        .Any(Filter))
                    {
                        groups.Add(group);
                    }
                }
            }
            if (groups.Count > 0)
            {
                _viewModel.ListItems.Add(new ListItemViewModel
                {
                    Title = L("Crews"),
                    IsNextIconVisible = true,
                    Action = () => { _viewModel.IsCrewVisible = true; }
                });
            }
        }
    }
    
    /// <summary>
    /// Rebuilding here means the entries reflect the current parameters and user prefs each time
    /// the picker opens.
    /// </summary>
    public void Open()
    {
        _isOpen = true;
        CreateViewModel();
        StateHasChanged();
    }

    private void Close()
    {
        _isOpen = false;
        StateHasChanged();
    }

    private async Task HandleEmployeeSelected(List<Guid> selectedGuids)
    {
        // Recents are saved before closing and before the callback, so they already include this
        // choice if the picker is reopened from the callback.
        NativeDataService.AddRecentEntities(EntityTypes.Employee, selectedGuids);
        this.Close();
        await OnSelected.InvokeAsync(selectedGuids);
    }

    /// <summary>
    /// Passes the key and any format arguments to the localization service.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
