/*
 * Shows one weekly timesheet summary card for each selected employee, plus date-range,
 * employee-picker, refresh and add-time controls. The date-range control reports two ranges
 * through callbacks: a full range with its week start days, and a viewing range. The employee
 * picker reports the selected employees. ReloadData fetches timesheets and pay-period approval
 * summaries for the whole full range and groups them by week start. RefreshDataInView then takes
 * the viewing week's group and builds one overview per selected employee. Nothing loads until both
 * ranges are known and at least one employee is selected.
 */
using Fabric.Model.DataObjects;
using Fabric.Blazor.UI.Pages.Shared;
using Fabric.Services;
using Fabric.Services.Data.Timesheet;
using Fabric.Services.Data.Timesheet.Dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Fabric.Services.Data.UserSession;
using Fabric.Services.LoaderService;
using Fabric.Services.Data.TimeRecord;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.Timesheet;
using Fabric.Blazor.UI.Pages.EmployeePicker;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.TimeRecord.Dto;
using Fabric.Services.Enums;

namespace Fabric.Blazor.UI.Pages.Timesheet;

public class TimesheetWeekSummaryList : ComponentBase
    {
        /// <summary>
        /// Passed to the date-range control as its PastWeekCount and FutureWeekCount parameters.
        /// </summary>
        private const int _pastWeekCount = 5;
        private const int _futureWeekCount = 0;
        /// <summary>
        /// Set by RefreshDataInView when any pay period in the viewing range is Closed. It hides
        /// the Add Time button and is passed to every card as IsPayPeriodClosed.
        /// </summary>
        private bool _showClosed;
        /// <summary>
        /// The date-range control and the employee picker both get this same cache prefix.
        /// </summary>
        private const string PageCachePrefix = "TimesheetsViewModel";
        /// <summary>
        /// Both ranges start as default(DateOnly), which equals DateOnly.MinValue. The guards treat
        /// that value as "range not reported yet".
        /// </summary>
        private (DateOnly startDate, DateOnly endDate) _viewingDateRange;
        private (DateOnly startDate, DateOnly endDate) _fullDateRange;
        /// <summary>
        /// Set on any failure in ReloadData or RefreshDataInView and cleared only by a ReloadData
        /// that succeeds. Each card receives it.
        /// </summary>
        private bool _erroredGettingTimesheets;
        private const string _offlineEditingErrorMessage =
            "Your device needs to be online to add/edit or delete time, please try again when you have an internet connection.";

        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private IAnalyticsService AnalyticsService { get; set; }
        [Inject] private ITimeRecordRemoteDataProvider TimeRecordRemoteDataProvider { get; set; }
        [Inject] private ITimesheetRemoteDataProvider TimesheetRemoteDataProvider { get; set; }
        [Inject] private ILoaderService LoaderService { get; set; }
        [Inject] private IConnectivityService ConnectivityService { get; set; }
        [Inject] private ISessionService SessionService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private INativeDataService NativeDataService { get; set; }
        [Inject] private IAppPrefsService AppPrefsService { get; set; }
        [Inject] private IUserPermissionService UserPermissionService { get; set; }
        [Inject] private ILocalizationService LocalizationService { get; set; }

        [Parameter, EditorRequired] public TimesheetTabs SourceTab { get; set; }

        [CascadingParameter] private TelerikNotification NotificationService { get; set; }
        /// <summary>
        /// The employee picker only offers employees whose EntryMethod is Historical.
        /// </summary>
        private Func<Employee, bool> Filter { get; set; } = emp => emp.EntryMethod == EntryMethods.Historical;
        private List<Employee> _selectedEmployees = [];
        /// <summary>
        /// Keyed by week start date. ReloadData makes sure every start day in _startDayOfWeeks has
        /// a key, even one with an empty list, so RefreshDataInView can index the viewing week
        /// directly.
        /// </summary>
        private Dictionary<DateOnly, List<TimesheetWithStartDayOfWeek>> _timesheetsByWeekStartDate = [];
        /// <summary>
        /// Readonly, so OnFullRangeChanged clears and refills it in place rather than replacing it.
        /// </summary>
        private readonly List<DateOnly> _startDayOfWeeks = [];
        /// <summary>
        /// One overview per selected employee for the viewing week. While this list is empty, the
        /// prompt is shown and the refresh and add-time buttons are disabled or hidden.
        /// </summary>
        public List<TimesheetWeekOverview> Timesheets { get; set; } = [];
        private List<PayPeriodAndApprovalsSummaryDto> _approvalData = [];

        /// <summary>
        /// Sequence numbers are fixed literals, one per source position, because Blazor's diffing
        /// matches frames by sequence number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "header");

            builder.OpenComponent<DateRangeControls>(2);
            builder.AddComponentParameter(3, "ShowClosed", _showClosed);
            builder.AddComponentParameter(4, "CacheKeyPrefix", PageCachePrefix);
            builder.AddComponentParameter(5, "FutureWeekCount", _futureWeekCount);
            builder.AddComponentParameter(6, "PastWeekCount", _pastWeekCount);
            // A viewing-range change only re-slices data already fetched, while a full-range
            // change triggers a server fetch.
            builder.AddComponentParameter(7, "ViewingRangeChanged",
                EventCallback.Factory.Create<(DateOnly, DateOnly)>(this, OnViewingRangeChanged));
            builder.AddComponentParameter(8, "FullRangeChanged",
                EventCallback.Factory.Create<(DateOnly, DateOnly, List<DateOnly>)>(this, OnFullRangeChanged));
            builder.CloseComponent();

            builder.OpenElement(9, "div");

            builder.OpenComponent<EmployeePickerButtonWithCache>(10);
            builder.AddComponentParameter(11, "Filter", Filter);
            builder.AddComponentParameter(12, "CachePrefix", PageCachePrefix);
            builder.AddComponentParameter(13, "EmployeesSelectedCallback",
                EventCallback.Factory.Create<List<Employee>>(this, HandleEmployeesSelected));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(14);
            // Refresh is disabled while the loader is showing, so a reload cannot start during one
            // already in progress.
            builder.AddComponentParameter(15, "Enabled", !LoaderService.Visible && Timesheets.Any());
            builder.AddComponentParameter(16, "Class", "zero-border-width");
            builder.AddComponentParameter(17, "FillMode", "link");
            // Fetches everything again for the full range and then rebuilds the cards for the
            // current viewing week.
            builder.AddComponentParameter(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
            {
                await ReloadData();
                await RefreshDataInView();
            }));
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(iconBuilder =>
            {
                iconBuilder.OpenComponent<TelerikSvgIcon>(20);
                iconBuilder.AddComponentParameter(21, "Icon", Telerik.SvgIcons.SvgIcon.ArrowRotateCcw);
                iconBuilder.AddComponentParameter(22, "Size", "lg");
                iconBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            // Add Time needs edit permission, a pay period that is not closed, and at least one
            // card.
            if (UserPermissionService.CanAddAndEditTimeCards && !_showClosed && Timesheets.Any())
            {
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "add-time-button");

                builder.OpenComponent<TelerikButton>(25);
                builder.AddComponentParameter(26, "Class", "full-width");
                builder.AddComponentParameter(27, "ThemeColor", "primary");
                builder.AddComponentParameter(28, "FillMode", "solid");
                builder.AddComponentParameter(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddTimeClicked));
                builder.AddAttribute(30, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(31, L("Add Time"));
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "card-list");

            // This prompt also shows before the ranges arrive, and when the first fetch failed,
            // because Timesheets is still empty then.
            if (!Timesheets.Any())
            {
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "center-in-parent");
                builder.OpenElement(36, "p");
                builder.AddContent(37, L("One or more employees must be selected before adding a timesheet"));
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // Every card gets the same viewing range, closed flag and error flag; only the
                // overview differs per employee.
                foreach (var timesheet in Timesheets)
                {
                    builder.OpenComponent<TimesheetWeekSummary>(38);
                    builder.AddComponentParameter(39, "IsListView", true);
                    builder.AddComponentParameter(40, "SourceTab", SourceTab);
                    // Lets a card ask the list to do the same full reload as the refresh button.
                    builder.AddComponentParameter(41, "RefreshDataRequest", EventCallback.Factory.Create(this, async () =>
                    {
                        await ReloadData();
                        await RefreshDataInView();
                    }));
                    builder.AddComponentParameter(42, "TimesheetWeekOverview", timesheet);
                    builder.AddComponentParameter(43, "DateRange", _viewingDateRange);
                    builder.AddComponentParameter(44, "IsPayPeriodClosed", _showClosed);
                    builder.AddComponentParameter(45, "ErroredGettingTimeCards", _erroredGettingTimesheets);
                    builder.CloseComponent();
                }
            }

            builder.CloseElement();
        }

        private async Task RefreshDataInView()
        {
            // RefreshDataInView needs the full range (so the dictionary exists) and the viewing
            // range (to pick its key).
            if (_fullDateRange.startDate == DateOnly.MinValue || _viewingDateRange.startDate == DateOnly.MinValue)
                return;// Can't render before we know all our total date ranges

            if (_selectedEmployees.Count <= 0)
                return;// No point in trying to get empty views for nobody

            try
            {
                var loggedInEmployeeId = SessionService.CurrentSession.EmployeeId;

                // A deferred query over _selectedEmployees. It is enumerated again by Contains for
                // each timesheet and by the loop below.
                var selectedEmployeeIds = _selectedEmployees.Select(x => x.EmployeeId);
                
                // Keeps only the viewing week's timesheets that belong to selected employees,
                // grouped per employee. For example, with three employees selected and timesheets
                // for only two, the third has no entry and falls back to an empty list below.
                var listingTimeCards = _timesheetsByWeekStartDate[_viewingDateRange.startDate]
                    .Where(x => selectedEmployeeIds.Contains(x.EmployeeGuid))
                    .GroupBy(x => x.EmployeeGuid)
                    .ToDictionary(x => x.Key, x => x.ToList());
            
                var thisWeeksOverviews = new List<TimesheetWeekOverview>();

                // Loops over the selection rather than the grouped timesheets, so every selected
                // employee gets a card even with no time recorded.
                foreach (var employeeId in selectedEmployeeIds)
                {
                    // Employees are fetched one at a time, in selection order, so card order
                    // follows the picker's order.
                    var selectedEmployee = await NativeDataService.FetchEmployeeAsync(employeeId);

                    if (!listingTimeCards.TryGetValue(employeeId, out var timesheetDtos))
                    {
                        timesheetDtos = new();
                    }

                    // Each overview receives the approval data for the whole full range, not only
                    // for this employee's week.
                    var employeeFullTimesheet = new TimesheetWeekOverview(timesheetDtos, _viewingDateRange, LocalizationService, selectedEmployee, AppPrefsService, _approvalData);
                    thisWeeksOverviews.Add(employeeFullTimesheet);
                }

                // Timesheets is assigned only after every overview is built, so a failure partway
                // through leaves the previous cards in place.
                Timesheets = thisWeeksOverviews;

                // Both ends of the viewing range are converted to midnight DateTime values, and
                // PayPeriodDto.WithinRange selects the pay periods among the approval summaries
                // that fall in that window.
                var overviewsInFullRange = PayPeriodDto.WithinRange(_approvalData.Select(x => x.PayPeriod).ToList(), _viewingDateRange.startDate.ToDateTime(TimeOnly.MinValue), _viewingDateRange.endDate.ToDateTime(TimeOnly.MinValue)).ToList();

                // The whole view counts as closed if even one of those pay periods is Closed.
                _showClosed = overviewsInFullRange.Any(x => x.State == TimeRecordDataState.Closed);
                StateHasChanged();
            }
            catch (Exception ex)
            {
                _erroredGettingTimesheets = true;
                NotificationService.ShowException(ex, ConnectivityService, LocalizationService);
            }
        }

        private async Task ReloadData()
        {
            // ReloadData does not check the viewing range; the RefreshDataInView call at its end
            // checks that itself.
            if (_fullDateRange.startDate == DateOnly.MinValue || _selectedEmployees.Count <= 0)
                return;// Won't render before we know our total date ranges

            // When offline, it returns before touching the cached dictionary, so the cards keep
            // the last loaded data.
            if (!ConnectivityService.HasConnectivity)
            {
                NotificationService.ShowConnectivityWarning(LocalizationService);
                return;
            }

            try
            {
                // HandleEmployeesSelected may already have shown the loader, so it is shown only
                // if hidden.
                if (!LoaderService.Visible)
                    LoaderService.Show();

                var start = _fullDateRange.startDate.ToDateTime(TimeOnly.MinValue);
                var end = _fullDateRange.endDate.ToDateTime(TimeOnly.MinValue);
                var selectedEmployeeIds = _selectedEmployees.Select(x => x.EmployeeId);

                // Passes the start-day-of-week preference to the server together with the full
                // range and every selected employee.
                var timesheetDtos = await TimesheetRemoteDataProvider.GetTimesheets(selectedEmployeeIds, start, end, AppPrefsService.StartDayOfWeek);

                // Pay-period and approval summaries are fetched for the same employees and the
                // same full range as the timesheets.
                _approvalData = await TimeRecordRemoteDataProvider.GetPayPeriodAndApprovalSummaries(selectedEmployeeIds.ToList(), start, end);

                // Replaces the whole cache, so weeks dropped from the full range no longer keep
                // stale entries.
                _timesheetsByWeekStartDate = timesheetDtos.GroupBy(x => x.StartDayOfWeek).ToDictionary(x => x.Key, y => y.ToList());

                //make sure we have all date ranges that are available, even if there aren't any timesheets for that range
                foreach (var startDayOfWeek in _startDayOfWeeks)
                {
                    // For example, if the range has four week start days but timesheets exist in
                    // only two of them, the other two get empty lists, and switching to them still
                    // shows cards for every employee.
                    if (_timesheetsByWeekStartDate.ContainsKey(startDayOfWeek) == false)
                        _timesheetsByWeekStartDate.Add(startDayOfWeek, new List<TimesheetWithStartDayOfWeek>());
                }

                // Cleared only after both fetches and the regrouping succeed.
                _erroredGettingTimesheets = false;
            }
            catch (Exception ex)
            {
                _erroredGettingTimesheets = true;
                NotificationService.ShowException(ex, ConnectivityService, LocalizationService);
            }

            // Runs after success or failure. Re-rendering here re-enables refresh before
            // RefreshDataInView rebuilds the cards from the new cache.
            LoaderService.Hide();
            StateHasChanged();
            await RefreshDataInView();
        }

        private void OnAddTimeClicked()
        {
            // Adding time happens on another page that needs the server, so navigation is blocked
            // while offline.
            if (!ConnectivityService.HasConnectivity)
            {
                NotificationService?.ShowWarning(L(_offlineEditingErrorMessage));
                return;
            }

            // The viewing week's start and end go into the path in yyyy-MM-dd form, and the source
            // tab goes in the query string so the add-time page knows where the user came from.
            var targetUrl = $"/timesheet/{_viewingDateRange.startDate:yyyy-MM-dd}/{_viewingDateRange.endDate:yyyy-MM-dd}/add-time?sourceTab={SourceTab}";

            Navigation.NavigateTo(targetUrl);
        }

        /// <summary>
        /// Replaces the whole selection and reloads. The loader stays visible across the fetch and
        /// the rebuild of the view.
        /// </summary>
        private async Task HandleEmployeesSelected(List<Employee> employees)
        {
            LoaderService.Show();

            _selectedEmployees = employees;

            await ReloadData();

            LoaderService.Hide();
            StateHasChanged();
        }

        /// <summary>
        /// No server call is made here; the new week is sliced from the dictionary that ReloadData
        /// already filled.
        /// </summary>
        private async Task OnViewingRangeChanged((DateOnly startDate, DateOnly endDate) viewingRange)
        {
            _viewingDateRange = viewingRange;
            await RefreshDataInView();
        }

        /// <summary>
        /// Stores the new full range and its week start days first, because ReloadData reads both
        /// to fetch and to fill empty weeks.
        /// </summary>
        private async Task OnFullRangeChanged((DateOnly startDate, DateOnly endDate, List<DateOnly> startDays) fullRange)
        {
            _fullDateRange = (fullRange.startDate, fullRange.endDate);
            _startDayOfWeeks.Clear();
            _startDayOfWeeks.AddRange(fullRange.startDays);

            await ReloadData();
        }

        /// <summary>
        /// Passes the text and any format arguments to the localization service and returns its
        /// result.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }
    }
