/*
 * Sends the user to the add-time page for one employee when the device is online, or shows a
 * localized warning when it is offline. The URL carries the current date range, the tab the user
 * came from and every approved day of the week overview, which that page receives as disabled
 * dates.
 */
using Fabric.Base.API;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;
using Fabric.ViewModels.Timesheet;
using Telerik.Blazor;
using Fabric.Services;

namespace Fabric.Blazor.UI.Pages.Timesheet;

public partial class TimesheetWeekSummary
{
    private const string _offlineEditingErrorMessage =
        "Your device needs to be online to add/edit or delete time, please try again when you have an internet connection.";

    [Parameter]
    [EditorRequired]
    public bool IsPayPeriodClosed { get; set; }

    [Parameter] public TimesheetTabs SourceTab { get; set; }

    [Parameter] public EventCallback RefreshDataRequest { get; set; }

    [Parameter] public TimesheetWeekOverview TimesheetWeekOverview { get; set; }

    [Parameter] public bool ErroredGettingTimeCards { get; set; }

    [Parameter] public (DateOnly start, DateOnly end) DateRange { get; set; }
    
    [Parameter] public bool IsListView { get; set; }
    
    [Inject] private IConnectivityService ConnectivityService { get; set; }

    [Inject] private NavigationManager Navigation { get; set; }

    [CascadingParameter] private TelerikNotification NotificationService { get; set; }

    [Inject] private IUserPermissionService UserPermissionService { get; set; }

    [Inject] private ILocalizationService LocalizationService { get; set; }

    [Inject] private IAppPrefsService AppPrefsService { get; set; }

    private void OnAddTimeClicked(Guid employeeGuid)
    {
        if (!ConnectivityService.HasConnectivity)
        {
            // The null-conditional call skips the warning when no notification component is
            // cascaded, but the method still returns without navigating.
            NotificationService?.ShowWarning(L(_offlineEditingErrorMessage));
            return;
        }

        var approvedDateStrings = TimesheetWeekOverview.Days.Where(x => x.IsApproved).Select(x => x.WorkDate.ToString());
        // Each approved day becomes a repeated query value. Two approved days give
        // "&disabled=A&disabled=B", and none gives an empty string.
        var disabledQueryString = approvedDateStrings.Any() ? "&disabled=" + String.Join("&disabled=", approvedDateStrings) : "";
        var tabParam = $"sourceTab={SourceTab}";
        // The range bounds are formatted as yyyy-MM-dd route segments, for example
        // /2024-03-04/2024-03-10/.
        var url = $"/timesheet/employee/{employeeGuid}/{DateRange.start:yyyy-MM-dd}/{DateRange.end:yyyy-MM-dd}/add-time?{tabParam}{disabledQueryString}";
        Navigation.NavigateTo(url);
    }

    private string L(string s, params object[] args) =>
        LocalizationService.Localize(s, args);
}
