/*
 * Code-behind for the time-off page. On initialization it takes the current employee's guid from
 * app preferences, notes whether the viewset holds more than one employee, then loads that
 * employee's plan balances. Choosing someone in the employee picker switches the guid and opens
 * the request-for-others window. Closing that window restores the preferences guid. The
 * `_refetchData` flag makes a reload also refresh the child requests list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Base;
using Fabric.Blazor.UI.Pages.EmployeePicker;
using Fabric.Blazor.UI.Pages.Questions;
using Fabric.Blazor.UI.Shared;
using Fabric.Model;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Model.Enums;
using Fabric.Services;
using Fabric.Services.Data.TimeOff;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.TimeOff;

public partial class TimeOff
{
    private Fabric.Blazor.UI.Pages.EmployeePicker.EmployeePicker _employeePicker;
    private TimeOffRequestsList _timeOffRequestsList;
    private bool _isRequestForOtherWindowVisible;
    /// <summary>
    /// Set only by `RefetchData`; tells `FetchData` to also reload the child requests list after
    /// balances load.
    /// </summary>
    private bool _refetchData;
    private Guid? _employeeGuid;
    private TelerikButton GhostButton;
    /// <summary>
    /// True only when the viewset holds at least two employees, e.g. a count of 2 sets it and a
    /// count of 1 leaves it false.
    /// </summary>
    private bool HasOthersInViewset;

    [CascadingParameter] protected IBlazorHostAccess HostAccess { get; set; }
    [Inject] private INativeDataService NativeDataService { get; set; }
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; }
    [Inject] private IConnectivityService ConnectivityService { get; set; }
    [Inject] private IUserPermissionService UserPermissionService { get; set; }
    [Inject] private IAppPrefsService AppPrefsService { get; set; }
    [Inject] private ILocalizationService LocalizationService { get; set; }
    [Inject] private ITimeOffRemoteDataProvider TimeOffRemoteDataProvider { get; set; }
    [CascadingParameter] private TelerikNotification NotificationService { get; set; }

    private readonly StackLayoutOrientation _orientation = StackLayoutOrientation.Vertical;

    /// <summary>
    /// Holds only balances eligible for new requests. It is replaced after each successful fetch,
    /// so a failed fetch leaves the previous list in place.
    /// </summary>
    private List<PlanBalance> _planBalances = new();

    protected override async Task OnInitializedAsync()
    {
        _employeeGuid = AppPrefsService.EmployeeGuid;
        var employeeList = NativeDataService.FetchEmployeesInViewset();
        if (employeeList.Count > 1) 
        {
            HasOthersInViewset = true;
        }
         // Runs after the guid is set, because `FetchData` reads `_employeeGuid.Value`.
         await FetchData();
    }
    
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    private async Task RefetchData()
    {
        _refetchData = true;
        await FetchData();
    }

    private async Task FetchData()
    {
        try
        {
            var balances = await TimeOffRemoteDataProvider.GetPlanBalances(new List<Guid> { _employeeGuid.Value });
 
            // Filtering happens here, so ineligible plans never reach the page.
            _planBalances = balances
                .Where(x => x.IsEligibleForNewRequests)
                .ToList();
            if (_refetchData)
            {
                // The flag is cleared before awaiting the child reload, so one refetch request
                // triggers at most one list reload.
                _refetchData = false;
                await _timeOffRequestsList.ReFetchData();
            }

            // Forces a re-render after the async load, since the new balances are assigned outside
            // an event handler.
            StateHasChanged();
        }
        catch (Exception ex)
        {
            // The exception is logged, not rethrown, together with the current network state, and
            // the page keeps its prior data.
            var log = LogHost.Default;
            log.Error($"SHLC:{nameof(OnInitialized)} failed ({(ConnectivityService.HasConnectivity ? "network ok" : "no network")})");
        }
    }

    private void OnMakeRequestForOthersClicked()
    {
        _employeePicker.Open();
    }

    private void HandleEmployeeSelected(List<Guid> guids)
    {
        // Only the first selected guid is used; an empty list throws here.
        _employeeGuid = guids.First();
        // Cleared so the next fetch loads balances only and skips the requests list reload.
        _refetchData = false;
        _isRequestForOtherWindowVisible = true;
    }

    void ShowNotificationComponent(NotificationModel notification)
    {
        NotificationService.Show(notification);
    }

    void CloseRequestForOthersWindow()
    {
        _isRequestForOtherWindowVisible = false;
        // Restores the signed-in employee, so later fetches target them again.
        _employeeGuid = AppPrefsService.EmployeeGuid;
    }
    
    private List<Guid> _selectedEmployeeIds = new();
}
