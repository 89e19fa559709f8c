/*
 * Restores a saved employee selection for a Blazor component and keeps it in sync with the
 * session's persistent cache under a key built from CachePrefix. On startup the stored IDs are
 * read and passed through SetEmployeesToCache, and picker selections take the same path. That
 * method loads each employee, keeps those that pass Filter, writes the surviving IDs back and
 * hands the list to EmployeesSelectedCallback.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;

namespace Fabric.Blazor.UI.Pages.EmployeePicker;

public partial class EmployeePickerButtonWithCache:ComponentBase
{
    private EmployeePicker _employeePicker = null!;
    private bool _hasOthersInViewset;
    private IPersistentCache? _persistentCache;
    [Parameter] public EventCallback<List<Employee>> EmployeesSelectedCallback { get; set; }
    [Parameter] [EditorRequired] public string CachePrefix { get; set; } = "";
    /// <summary>
    /// For example, CachePrefix "Shifts" gives "Shifts.EmployeeIdsKey".
    /// </summary>
    private string EmployeeIdsKey => CachePrefix + ".EmployeeIdsKey";
    /// <summary>
    /// The default accepts every employee.
    /// </summary>
    [Parameter] public Func<Employee, bool> Filter { get; set; } = _ => true;
    private List<Employee> _selectedEmployees = [];
    private List<Guid> _selectedEmployeeIds = [];
    public List<Guid>? PreviouslySelectedEmployees { get; set; }
    [Inject] private INativeDataService NativeDataService { get; set; } = null!;
    [Inject] private ISessionService SessionService { get; set; } = null!;
    [Inject] private IAppPrefsService _appPrefsService { get; set; } = null!;
    [Inject] private INativeDataService _nativeDataService { get; set; } = null!;
    [Inject] private IUserPermissionService _userPermissionService { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        _hasOthersInViewset = _nativeDataService.EmployeeViewsetIncludesOthers();
        _persistentCache = SessionService.CurrentSession?.PersistentCache;
        // A missing entry becomes an empty list, so the callback still fires, with no employees.
        var ids = _persistentCache.GetGuids(EmployeeIdsKey)?.ToList() ?? [];
        await SetEmployeesToCache(ids);
        StateHasChanged();
    }

    /// <summary>
    /// Picker selections reuse the startup path, so they are filtered and cached the same way.
    /// </summary>
    private async Task HandleEmployeeSelected(List<Guid> selectedEmployees)
    {
        await SetEmployeesToCache(selectedEmployees);
    }

    private async Task SetEmployeesToCache(List<Guid> employeeIds)
    {
        _selectedEmployees.Clear();
        _selectedEmployeeIds.Clear();
        // This holds the IDs exactly as requested, including any dropped below.
        PreviouslySelectedEmployees = employeeIds;
        var selectedEmployees = new List<Employee>();
        // Fetches run one at a time in input order. An ID is dropped when its fetch returns null
        // or Filter rejects it.
        foreach (var id in employeeIds)
        {
            var detail = await NativeDataService.FetchEmployeeAsync(id);
            if (detail is not null)
            {
                var employee = detail.ToEmployee();
                if (Filter(employee))
                {
                    selectedEmployees.Add(employee);
                }
            }
        }

        _selectedEmployees = selectedEmployees;
        _selectedEmployeeIds = _selectedEmployees.Select(x => x.EmployeeId).ToList();
        // Only surviving IDs are stored. With A, B, C requested and B not found, the cache keeps A
        // and C.
        _persistentCache.Put(EmployeeIdsKey, _selectedEmployeeIds);
        // Listeners are notified only after the cache has been updated.
        await EmployeesSelectedCallback.InvokeAsync(_selectedEmployees);
    }
}
