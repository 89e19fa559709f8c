/*
 * Routes /timesheet to a page with a tab strip of timesheet views: a personal week view, added
 * only for employees whose entry method is Simple, and a list of week summaries that is always
 * added. DateRangeControls drives the data flow. Its full-range event reloads timesheets and
 * pay-period approval summaries for the whole span, and its viewing-range event rebuilds the
 * single-week overview from that cached data. The refresh button and the week summary's refresh
 * request run both steps in that order. After the first render the page records an analytics view
 * and may ask the native host to sync.
 */
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.Services.Data.Timesheet;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Fabric.Base;
using Fabric.Services;
using Fabric.Services.Localization;
using Fabric.ViewModels.Timesheet;
using Telerik.Blazor;
using Fabric.Blazor.UI.Pages.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.TimeRecord;
using Fabric.Services.Data.Timesheet.Dto;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.TimeRecord.Dto;
using Fabric.Services.Enums;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.Timesheet;

[Route("/timesheet")]
public class Timesheet : ComponentBase
{
    [Inject] private INotificationService NotificationServiceNative { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;
    [Inject] private ITimeRecordRemoteDataProvider TimeRecordRemoteDataProvider { get; set; } = null!;
    [Inject] private ITimesheetRemoteDataProvider TimesheetRemoteDataProvider { get; set; } = null!;
    [Inject] private IUserPermissionService UserPermissionService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;
    [Inject] private IConnectivityService ConnectivityService { get; set; } = null!;
    [Inject] private INativeDataService NativeDataService { get; set; } = null!;
    [Inject] private IAnalyticsService AnalyticsService { get; set; } = null!;
    [Inject] private IDateTimeService DateTimeService { get; set; } = null!;
    [Inject] private IAppPrefsService AppPrefsService { get; set; } = null!;
    [Inject] private ISessionService SessionService { get; set; } = null!;
    [Inject] private ILoaderService LoaderService { get; set; } = null!;
    
    /// <summary>
    /// Read only in OnInitializedAsync; a value such as "Timesheets" selects that tab once, then
    /// the page navigates back to the bare route.
    /// </summary>
    [SupplyParameterFromQuery]
    public string targetTab { get; set; } = null!;

    private int _currentTabIndex = 0;
    /// <summary>
    /// Passed straight to DateRangeControls, which derives the full and viewing ranges from these
    /// counts.
    /// </summary>
    private const int _pastWeekCount = 5; // default is previous 5 weeks
    private const int _futureWeekCount = 0; // default is current week
    private bool _showClosed = false;
    const string PageCachePrefix = "TimesheetsViewModel";
    private bool _erroredGettingTimesheets = false;
    /// <summary>
    /// Starts as Simple, so a render that happens while OnInitializedAsync is still awaiting the
    /// employee already includes the My Timesheet tab.
    /// </summary>
    private EntryMethods _userEntryMethod = EntryMethods.Simple;
    [CascadingParameter] 
    private TelerikNotification NotificationService { get; set; } = null!;

    /// <summary>
    /// Keyed by each week's start date. ReloadData adds an empty list for every supplied week start
    /// with no timesheets, so RefreshDataInView can index by the viewing start.
    /// </summary>
    private Dictionary<DateOnly, List<TimesheetWithStartDayOfWeek>> _timesheetsByWeekStartDate = new();
    private readonly List<DateOnly> _startDayOfWeeks = new();
    private List<PayPeriodAndApprovalsSummaryDto> _approvalData = new();
    private TimesheetWeekOverview _userTimesheetItem = null!;
    /// <summary>
    /// Both ranges default to (MinValue, MinValue), which ReloadData and RefreshDataInView treat as
    /// "not yet reported by DateRangeControls".
    /// </summary>
    private (DateOnly Start, DateOnly End) _viewingDateRange;
    private (DateOnly Start, DateOnly End) _fullDateRange;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikTabStrip>(0);
        builder.AddComponentParameter(1, "Scrollable", true);
        builder.AddComponentParameter(2, "Width", "100%");
        builder.AddComponentParameter(3, "Height", "93vh");
        builder.AddComponentParameter(4, "TabPosition", TabPosition.Top);
        // Index and change callback together keep _currentTabIndex in step with the user's tab
        // choice; it is later cast to TimesheetTabs as SourceTab.
        builder.AddComponentParameter(5, "ActiveTabIndex", _currentTabIndex);
        builder.AddComponentParameter(6, "ActiveTabIndexChanged",
            EventCallback.Factory.Create<int>(this, val => { _currentTabIndex = val; }));
        builder.AddComponentParameter(7, "Class", "et-tabstrip");
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(tabs =>
        {
            // The My Timesheet tab exists only for Simple entry; for None or other methods the
            // strip holds just the Timesheets tab.
            if (_userEntryMethod == EntryMethods.Simple)
            {
                tabs.OpenComponent<TabStripTab>(9);
                tabs.AddComponentParameter(10, "Title", L("My Timesheet"));
                tabs.AddAttribute(11, "ChildContent", (RenderFragment)(tab =>
                {
                    tab.OpenComponent<ConnectivityGuard>(12);
                    tab.AddAttribute(13, "ChildContent", (RenderFragment)(guard =>
                    {
                        guard.OpenComponent<PermissionsGuard>(14);
                        guard.AddComponentParameter(15, "All", new List<UserPermissions> { UserPermissions.Timesheets });
                        // The personal week view sits inside ConnectivityGuard and then
                        // PermissionsGuard requiring the Timesheets permission.
                        guard.AddAttribute(16, "ChildContent", (RenderFragment)BuildMyTimesheetContent);
                        guard.CloseComponent();
                    }));
                    tab.CloseComponent();
                }));
                tabs.CloseComponent();
            }

            // The Timesheets tab is added regardless of entry method, with the same two guards
            // around a TimesheetWeekSummaryList.
            tabs.OpenComponent<TabStripTab>(47);
            tabs.AddComponentParameter(48, "Title", L("Timesheets"));
            tabs.AddAttribute(49, "ChildContent", (RenderFragment)(tab =>
            {
                tab.OpenComponent<ConnectivityGuard>(50);
                tab.AddAttribute(51, "ChildContent", (RenderFragment)(guard =>
                {
                    guard.OpenComponent<PermissionsGuard>(52);
                    guard.AddComponentParameter(53, "All", new List<UserPermissions> { UserPermissions.Timesheets });
                    guard.AddAttribute(54, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenElement(55, "div");
                        content.AddAttribute(56, "class", "k-card-list");
                        content.OpenComponent<TimesheetWeekSummaryList>(58);
                        // The tab index maps directly to the enum value, so 0 becomes MyTimesheet
                        // and 1 becomes Timesheets.
                        content.AddComponentParameter(59, "SourceTab", (TimesheetTabs)_currentTabIndex);
                        content.CloseComponent();
                        content.CloseElement();
                    }));
                    guard.CloseComponent();
                }));
                tab.CloseComponent();
            }));
            tabs.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildMyTimesheetContent(RenderTreeBuilder content)
    {
        content.OpenElement(17, "div");
        content.AddAttribute(18, "class", "k-card-list");

        content.OpenElement(20, "div");
        content.AddAttribute(21, "class", "header-container");

        content.OpenComponent<DateRangeControls>(23);
        content.AddComponentParameter(24, "ShowClosed", _showClosed);
        content.AddComponentParameter(25, "CacheKeyPrefix", PageCachePrefix);
        content.AddComponentParameter(26, "FutureWeekCount", _futureWeekCount);
        content.AddComponentParameter(27, "PastWeekCount", _pastWeekCount);
        // DateRangeControls reports two ranges. The viewing range only re-slices cached data,
        // while the full range, with its list of week starts, triggers a remote reload.
        content.AddComponentParameter(28, "ViewingRangeChanged",
            EventCallback.Factory.Create<(DateOnly, DateOnly)>(this,
                new Func<(DateOnly, DateOnly), Task>(OnViewingRangeChanged)));
        content.AddComponentParameter(29, "FullRangeChanged",
            EventCallback.Factory.Create<(DateOnly, DateOnly, List<DateOnly>)>(this,
                new Func<(DateOnly, DateOnly, List<DateOnly>), Task>(OnFullRangeChanged)));
        content.CloseComponent();

        content.OpenComponent<TelerikButton>(31);
        // Disabled while the loader is showing, so a manual refresh cannot start while a load is
        // already in progress.
        content.AddComponentParameter(32, "Enabled", !LoaderService.Visible);
        content.AddComponentParameter(33, "Class", "zero-border-width");
        content.AddComponentParameter(34, "FillMode", "link");
        content.AddComponentParameter(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
        {
            // Reload must finish before the view refresh, because RefreshDataInView reads the
            // dictionary and approval data that ReloadData replaces.
            await ReloadData();
            await RefreshDataInView();
        }));
        content.AddAttribute(36, "ChildContent", (RenderFragment)(button =>
        {
            button.OpenComponent<TelerikSvgIcon>(37);
            button.AddComponentParameter(38, "Icon", (ISvgIcon)SvgIcon.ArrowRotateCcw);
            button.AddComponentParameter(39, "Size", "lg");
            button.CloseComponent();
        }));
        content.CloseComponent();

        content.CloseElement();

        // Null until RefreshDataInView first succeeds, so the week summary appears only once both
        // ranges are known.
        if (_userTimesheetItem is not null)
        {
            content.OpenComponent<TimesheetWeekSummary>(40);
            content.AddComponentParameter(41, "IsPayPeriodClosed", _showClosed);
            content.AddComponentParameter(42, "SourceTab", (TimesheetTabs)_currentTabIndex);
            content.AddComponentParameter(43, "RefreshDataRequest", EventCallback.Factory.Create(this, async () =>
            {
                await ReloadData();
                await RefreshDataInView();
            }));
            content.AddComponentParameter(44, "TimesheetWeekOverview", _userTimesheetItem);
            content.AddComponentParameter(45, "DateRange", _viewingDateRange);
            content.AddComponentParameter(46, "ErroredGettingTimeCards", _erroredGettingTimesheets);
            content.CloseComponent();
        }

        content.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // A missing employee falls back to EntryMethods.None and logs an error, which hides the My
        // Timesheet tab.
        var employee = await NativeDataService.FetchEmployeeAsync(AppPrefsService.EmployeeGuid);

        if (employee is not null)
        {
            _userEntryMethod = employee.EntryMethod;
        }
        else
        {
            _userEntryMethod = EntryMethods.None;
            LogHost.Default.Error("OnInitializedAsync:EntryMethodNotFound");
        }
        
        // Enum.TryParse accepts names or numeric strings, so "Timesheets" or "1" both give index
        // 1.
        if (!string.IsNullOrEmpty(targetTab) &&
            System.Enum.TryParse(targetTab, out TimesheetTabs selectedTimesheetTab))
        {
            _currentTabIndex = (int)selectedTimesheetTab;

            var currentUri = new Uri(Navigation.Uri);
            // Navigating to the route without the query string stops targetTab from reselecting
            // the tab on later parameter sets.
            Navigation.NavigateTo("/timesheet", forceLoad: false);
        }
    }

    protected override void OnAfterRender(bool firstRender)
    {
        // Analytics and the auto-sync check run only once per page instance.
        if (!firstRender)
        {
            return;
        }

        AnalyticsService.Show(Fabric.Services.AnalyticsService.Feature.Timesheets, ConnectivityService.HasConnectivity);
        PerformAutoSync();
    }

    private async Task ReloadData()
    {
        // Skips loading until OnFullRangeChanged has stored a real range.
        if (_fullDateRange.Start == DateOnly.MinValue)
        {
            return;
        }

        // When offline, shows a warning and returns without touching the loader or the cached
        // data.
        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowConnectivityWarning(LocalizationService);
            return;
        }

        try
        {

            // Shows the loader only if no caller has already shown it; it is hidden after both
            // success and failure below.
            if(!LoaderService.Visible)
            {
                LoaderService.Show();
            }

            // get timesheet data

            var start = _fullDateRange.Start.ToDateTime(TimeOnly.MinValue);
            // Both ends are converted at midnight, so the end date is passed as the start of its
            // day.
            var end = _fullDateRange.End.ToDateTime(TimeOnly.MinValue);

            var timesheets = await TimesheetRemoteDataProvider.GetTimesheets(
                new List<Guid> { AppPrefsService.EmployeeGuid }, start, end, AppPrefsService.StartDayOfWeek
            );

            // get approval data

            var approvalData = await TimeRecordRemoteDataProvider.GetPayPeriodAndApprovalSummaries(
                new List<Guid> { AppPrefsService.EmployeeGuid }, 
                start, 
                end);
            
            _approvalData = approvalData;
            
            // Groups by the week start each timesheet carries. For example, two timesheets
            // starting on one Monday share one list under that date.
            _timesheetsByWeekStartDate = timesheets
                .GroupBy(x => x.StartDayOfWeek)
                .ToDictionary(x => x.Key, y => y.ToList());

            // Padding with empty lists guarantees a key for every week start DateRangeControls
            // supplied, even weeks with no timesheets.
            foreach (var dayOfWeek in _startDayOfWeeks)
            {
                if (!_timesheetsByWeekStartDate.ContainsKey(dayOfWeek))
                {
                    _timesheetsByWeekStartDate.Add(dayOfWeek, new List<TimesheetWithStartDayOfWeek>());
                }
            }

            _erroredGettingTimesheets = false;
        }
        catch(Exception e)
        {
            // The error flag is passed to TimesheetWeekSummary as ErroredGettingTimeCards; the
            // cached dictionary keeps its earlier contents.
            _erroredGettingTimesheets = true;
            NotificationService.ShowException(e, ConnectivityService, LocalizationService);
        }

        LoaderService.Hide();
        this.StateHasChanged();
    }

    private async Task RefreshDataInView()
    {
        // Needs both ranges, since the overview is built from cached full-range data for the
        // viewing week.
        if (_fullDateRange.Start == DateOnly.MinValue ||
            _viewingDateRange.Start == DateOnly.MinValue)
        {
            return;
        }

        var currentUser = SessionService.CurrentSession.EmployeeId;
        var employeeDetail = await NativeDataService.FetchEmployeeAsync(SessionService.CurrentSession.EmployeeId);

        // Looks up the viewing week by its start date and keeps only timesheets whose EmployeeGuid
        // matches the session's employee.
        var viewingTimesheets = _timesheetsByWeekStartDate[_viewingDateRange.Start].Where(x => x.EmployeeGuid == currentUser).ToList();

        _userTimesheetItem =
            new TimesheetWeekOverview(viewingTimesheets,
            _viewingDateRange,
            LocalizationService, employeeDetail!, AppPrefsService, _approvalData);

        var payPeriods = _approvalData
            .Select(x => x.PayPeriod)
            .ToList();

        var payPeriodsWithin =
            PayPeriodDto
                .WithinRange(payPeriods, _viewingDateRange.Start.ToDateTime(TimeOnly.MinValue), _viewingDateRange.End.ToDateTime(TimeOnly.MinValue))
                .ToList();

        // True when any pay period that PayPeriodDto.WithinRange selects for the viewing week is
        // Closed; it feeds both ShowClosed and IsPayPeriodClosed.
        _showClosed = payPeriodsWithin
            .Any(x => x.State == PayPeriodState.Closed);
        
        this.StateHasChanged();
    }

    private async Task OnViewingRangeChanged((DateOnly Start, DateOnly End) viewingRange)
    {
        _viewingDateRange = viewingRange;
        await RefreshDataInView();
    }
    
    private async Task OnFullRangeChanged((DateOnly Start, DateOnly End, List<DateOnly> StartDayOfWeeks) fullRange)
    {
        _fullDateRange = (fullRange.Start, fullRange.End);
        // The readonly list is cleared and refilled in place, so ReloadData's padding loop sees
        // exactly the new week starts.
        _startDayOfWeeks.Clear();
        _startDayOfWeeks.AddRange(fullRange.StartDayOfWeeks);

        await ReloadData();
    }

    /// <summary>
    /// Values match the tab positions when both tabs are present and are used for the targetTab
    /// query value.
    /// </summary>
    public enum TimesheetTabs
    {
        MyTimesheet = 0,
        Timesheets = 1
    }

    // AUTO SYNC
    private void PerformAutoSync()
    {
        // Zero stands for "no auto sync": any AutoSync value other than the three listed leaves it
        // unchanged and the method returns.
        var autoSyncInterval = TimeSpan.Zero;
        switch (AppPrefsService.AutoSync)
        {
            case AutoSyncInterval.EveryDay:
                autoSyncInterval = TimeSpan.FromHours(24);
                break;
            case AutoSyncInterval.EveryFourHour:
                autoSyncInterval = TimeSpan.FromHours(4);
                break;
            case AutoSyncInterval.EveryTwoHour:
                autoSyncInterval = TimeSpan.FromHours(2);
                break;
        }

        if (autoSyncInterval == TimeSpan.Zero)
        {
            return;
        }

        var lastSyncAttemptTime = AppPrefsService.SyncAttempt;
        // An unparseable or empty last-attempt value skips auto sync entirely.
        if (!DateTime.TryParse(lastSyncAttemptTime, out var lastSyncDateTimeAttemp))
        {
            return;
        }

        LogHost.Default.Debug($"TSPS: Checking for auto sync with last sync attempt at {lastSyncDateTimeAttemp} and current time {DateTime.Now} with interval {autoSyncInterval}");

        // The check is strict. With a 4 hour interval and a last attempt at 08:00, a check at
        // 12:30 notifies, while one at exactly 12:00 does not.
        if(lastSyncDateTimeAttemp + autoSyncInterval < DateTime.Now)
        {
            // Sends a "command" notification asking the native side to sync, tagged with a fresh
            // GUID as viewModelId.
            NotificationServiceNative.Notify(
                "command", new Dictionary<string, string> { 
                    { "action", "sync" }, 
                    { "viewModelId", Guid.NewGuid().ToString() } 
                });
        }
    }

    /// <summary>
    /// Passes the text and any format arguments to the localization service; used for the tab
    /// titles.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return this.LocalizationService.Localize(s, args);
    }
}
