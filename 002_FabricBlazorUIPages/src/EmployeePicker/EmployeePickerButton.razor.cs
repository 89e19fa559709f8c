/*
 * Wraps the employee picker in a button component. On initialization it records whether the
 * employee viewset includes anyone besides the user, and it forwards the picked employee GUIDs to
 * SelectedEmployeeCallback.
 */
using Microsoft.AspNetCore.Components;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Fabric.Model.DataObjects;

namespace Fabric.Blazor.UI.Pages.EmployeePicker;

public partial class EmployeePickerButton:ComponentBase
{
    [Inject] private IAppPrefsService _appPrefsService { get; set; } = null!;
    [Inject] private INativeDataService _nativeDataService { get; set; } = null!;
    [Inject] private IUserPermissionService _userPermissionService { get; set; } = null!;
    [Parameter] public Func<Employee, bool> Filter { get; set; } = _ => true;
    [Parameter] public EventCallback<List<Guid>> SelectedEmployeeCallback { get; set; }
    [Parameter] public List<Guid>? PreviouslySelectedEmployees { get; set; }

    private bool _hasOthersInViewset ;
    private EmployeePicker _employeePicker = null!;
    
    protected override async Task OnInitializedAsync()
    {
        // Read once at initialization, so later viewset changes are not picked up while this
        // component instance lives.
        _hasOthersInViewset = _nativeDataService.EmployeeViewsetIncludesOthers();
    }

    private async Task HandleEmployeeSelected(List<Guid> selectedEmployees)
    {
        // Passes the selected list on unchanged.
        await SelectedEmployeeCallback.InvokeAsync(selectedEmployees);
    }
}
