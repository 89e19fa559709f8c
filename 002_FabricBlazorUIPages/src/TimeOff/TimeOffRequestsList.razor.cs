using Fabric.Model.DataObjects;
using Fabric.Services.Data.TimeOff;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.Services.Resources;
using Fabric.Services.Services.Interfaces;
using Fabric.Services;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using System.Globalization;
using Fabric.Model.DataObjects.TimeOff;
using Telerik.Blazor.Components;
using Fabric.Base;
using Fabric.Blazor.UI.Pages.TimeOff;

namespace Fabric.Blazor.UI.Pages.TimeOff
{
    /// <summary>
    /// Represents the time off requests list component.
    /// </summary>
    public partial class TimeOffRequestsList : ComponentBase
    {
        private static Dictionary<string, string> _planTypeShortNames = new Dictionary<string, string>
        {
            { PlanTypes.PaidTimeOff.StringValueOf(), "PTO" },
            { PlanTypes.SickLeave.StringValueOf(), "Sick" },
            { PlanTypes.Holiday.StringValueOf(), "HOL" },
            { PlanTypes.Other.StringValueOf(), "OTH" },
            { PlanTypes.VOT.StringValueOf(), "VOT" },
            { PlanTypes.MilitaryDuty.StringValueOf(), "MIL" },
            { PlanTypes.Unpaid.StringValueOf(), "UNP" },
            { PlanTypes.Parental.StringValueOf(), "PAR" },
            { PlanTypes.Bereavement.StringValueOf(), "BER" },
            { PlanTypes.Jury.StringValueOf(), "JUR" }
        };

        private static Dictionary<RequestStatus, string> _requestStatusColorDict = new Dictionary<RequestStatus, string>
        {
            { RequestStatus.Approved, "approved" },
            { RequestStatus.Denied, "denied" },
            { RequestStatus.Pending, "pending" },
            { RequestStatus.Canceled, "canceled" }
        };

        /// <summary>
        /// A custom class for grouping by year and week.
        /// </summary>
        private class YearWeekGrouping
        {
            public int Year { get; }
            public int Week { get; }

            public YearWeekGrouping(int year, int week)
            {
                Year = year;
                Week = week;
            }

            /// <summary>
            /// Value equality on Year and Week lets these objects work as dictionary keys when
            /// grouping.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }

                YearWeekGrouping other = (YearWeekGrouping)obj;
                return Year == other.Year && Week == other.Week;
            }

            /// <summary>
            /// The hash combines the same two fields used by Equals, so equal keys always hash
            /// alike.
            /// </summary>
            public override int GetHashCode() => HashCode.Combine(Year, Week);
        }

        /// <summary>
        /// View model for employee requests.
        /// This class encapsulates the data needed to display and manage requests in the UI.
        /// It includes details about both the employee and the specific request.
        /// </summary>
        private class EmployeeRequestViewModel
        {
            /// <summary>
            /// Gets or sets the employee's request data, including the request type, and status.
            /// </summary>
            public EmployeeRequest RequestItem { get; set; }
            /// <summary>
            /// Gets or sets the name of the employee associated with the request.
            /// </summary>
            public string EmployeeName { get; set; } = null!;
            /// <summary>
            /// Gets or sets the number identifying the employee.
            /// </summary>
            public string EmployeeNumber { get; set; }
            /// <summary>
            /// Gets or sets the plan balance of the employee at the time of the request.
            /// </summary>
            public double? AvailableBalance { get; set; }
            /// <summary>
            /// Gets or sets the unique identifier of the employee.
            /// </summary>
            public Guid EmployeeGuid { get; set; }
            /// <summary>
            /// Gets or sets the start date and time of the request.
            /// </summary>
            public DateTime StartDateTime { get; set; }
            /// <summary>
            /// Gets or sets the end date and time of the request.
            /// </summary>
            public DateTime EndDateTime { get; set; }
            /// <summary>
            /// Gets or sets the current status of the request.
            /// </summary>
            public RequestStatus Status { get; set; }
            /// <summary>
            /// Gets or sets the type of plan associated with the employee and the request.
            /// </summary>
            public string? PlanType { get; set; }
            /// <summary>
            /// Gets or sets the abbreviated form of the plan type for space-efficient display.
            /// </summary>
            public string PlanTypeShort { get; set; } = null!;
            /// <summary>
            /// Gets or sets the CSS class representing the current status of the request.
            /// </summary>
            public string StatusColorClass { get; set; } = null!;
            /// <summary>
            /// Gets or sets the unique identifier for the plan associated with the employee.
            /// </summary>
            public string PlanEmployeeId { get; set; } = null!;
        }

        public TimeOffRequestsList()
        {
        }

        [Inject]
        private ILoaderService LoaderService { get; set; } = null!;

        [Inject]
        private IUserPermissionService UserPermissionService { get; set; } = null!;

        [Inject]
        private IConnectivityService ConnectivityService { get; set; } = null!;

        [Inject]
        private IAppPrefsService AppPrefsService { get; set; } = null!;

        [Inject]
        private ILocalizationService LocalizationService { get; set; } = null!;

        [Inject]
        private INativeDataService NativeDataService { get; set; } = null!;

        [Inject]
        private ITimeOffRemoteDataProvider TimeOffRemoteDataProvider { get; set; } = null!;

        [CascadingParameter]
        private TelerikNotification NotificationService { get; set; } = null!;

        /// <summary>
        /// Gets or sets a function used to refresh the parent component via a lifetime method.
        /// </summary>
        [Parameter]
        public Func<Task> OnRefresh { get; set; } = null!;

        /// <summary>
        /// Gets or sets a value for which data to fetch.
        /// </summary>
        [Parameter]
        public TimeOffTabNumber SourceTab { get; set; }

        /// <summary>
        /// Gets or sets the Guid of the employee for whom the requests are being accessed or managed.
        /// </summary>
        [Parameter]
        public Guid EmployeeGuid { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the action is being performed on behalf of another employee.
        /// </summary>
        [Parameter]
        public bool OnBehalfOf { get; set; }

        private List<PlanBalance> PlanBalances { get; set; } = new List<PlanBalance>();
        /// <summary>
        /// By default the filter shows Approved and Pending. Both the initial fetch and later
        /// checkbox changes read this list, so it is the single source of the selected statuses.
        /// </summary>
        private List<TimeOffFilterChangedEventArgs> checkBoxItems = new List<TimeOffFilterChangedEventArgs>
                                                                {
                                                                    new TimeOffFilterChangedEventArgs { Status = RequestStatus.Approved, IsSelected = true},
                                                                    new TimeOffFilterChangedEventArgs { Status = RequestStatus.Pending, IsSelected = true},
                                                                    new TimeOffFilterChangedEventArgs { Status = RequestStatus.Denied, IsSelected = false},
                                                                    new TimeOffFilterChangedEventArgs { Status = RequestStatus.Canceled, IsSelected = false}
                                                                };


        private List<EmployeeRequestViewModel> _requests = new List<EmployeeRequestViewModel>();
        private Dictionary<YearWeekGrouping, List<EmployeeRequestViewModel>> _groupedRequests = new Dictionary<YearWeekGrouping, List<EmployeeRequestViewModel>>();
        private Dictionary<Guid, Employee> _companyEmployees = new Dictionary<Guid, Employee>();
        private bool isCheckBoxPopupVisible;
        private List<EmployeeRequest> InMemoryRequests { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await FetchData();
        }

        public async Task Refresh()
        {
            // The parent must supply OnRefresh, because it is invoked without a null check.
            await OnRefresh.Invoke();
        }

        /// <summary>
        /// This reloads the data and forces a re-render, so it can be called from outside the
        /// normal lifecycle.
        /// </summary>
        public async Task ReFetchData()
        {
            await FetchData();
            StateHasChanged();
        }

        private async Task FetchData()
        {
            // Without connectivity this returns before clearing anything, so the previously loaded
            // list stays on screen.
            if (!ConnectivityService.HasConnectivity)
            {
                NotificationService.ShowConnectivityWarning(LocalizationService);
                return;
            }

            // ProcessRequestData appends to _requests, so all three collections must be cleared
            // first, or a refetch would duplicate entries.
            _requests.Clear();
            _groupedRequests.Clear();
            _companyEmployees.Clear();

            List<RequestStatus> requestStatuses = new List<RequestStatus>();

            try
            {
                if (SourceTab == TimeOffTabNumber.MyRequests)
                {
                    if (!OnBehalfOf)
                    {
                        await FetchDataForSelf();
                    }
                    else
                    {
                        await FetchDataForOnBehalfOf();
                    }
                    // The self and on-behalf-of paths hide the loader and re-render themselves, so
                    // this returns before the shared processing below.
                    return;
                }

                // The server and in-memory status lists differ on purpose. For All Requests, all
                // four statuses are fetched once, and the checkboxes filter only the cached copy.
                // A filter change can then re-render without another remote call.
                List<RequestStatus> inMemoryStatusFilter = new List<RequestStatus>();
                if (SourceTab == TimeOffTabNumber.Approvals)
                {
                    requestStatuses.Add(RequestStatus.Pending);
                    inMemoryStatusFilter.Add(RequestStatus.Pending);
                }
                else
                {
                    requestStatuses = new List<RequestStatus>()
                    {
                        RequestStatus.Pending,
                        RequestStatus.Approved,
                        RequestStatus.Denied,
                        RequestStatus.Canceled
                    };

                    inMemoryStatusFilter =
                                        checkBoxItems
                                        .Where(x => x.IsSelected)
                                        .Select(x => x.Status)
                                        .ToList();
                }
                await FetchDataForOthers(requestStatuses);

                // InMemoryRequests is assigned inside FetchDataForOthers, so this must run after
                // that call.
                List<EmployeeRequest> filteredRequests = InMemoryRequests
                                                            .Where(x => inMemoryStatusFilter.Contains(x.Status))
                                                            .ToList();

                ProcessRequestData(filteredRequests, null);

                LoaderService.Hide();
                StateHasChanged();
            }
            catch (Exception e)
            {
                // The loader may already be showing from a fetch helper, so it is hidden before
                // the error is reported.
                LoaderService.Hide();
                HandleDataServiceError(e);
            }
        }

        private async Task FetchDataForSelf()
        {
            LoaderService.Show();
            await GetPlanBalancesByEmployeeGuid();
            Employee employees = (await NativeDataService.FetchEmployeeAsync(EmployeeGuid)).ToEmployee();
            // Only Pending, Approved and Denied are requested here, so canceled requests never
            // appear on My Requests.
            var items = await TimeOffRemoteDataProvider.GetRequestsForSelf(new List<RequestStatus>() { RequestStatus.Pending, RequestStatus.Approved, RequestStatus.Denied }!);
            ProcessRequestData(items, employees);
            LoaderService.Hide();
            StateHasChanged();
        }

        private async Task FetchDataForOnBehalfOf()
        {
            LoaderService.Show();
            await GetPlanBalancesByEmployeeGuid();
            Employee employees = (await NativeDataService.FetchEmployeeAsync(EmployeeGuid)).ToEmployee();
            var items = await TimeOffRemoteDataProvider.GetRequestsForOthers(new List<RequestStatus>() { RequestStatus.Pending, RequestStatus.Approved, RequestStatus.Denied }!, employees.EmployeeId);
            ProcessRequestData(items, employees);
            LoaderService.Hide();
            StateHasChanged();
        }

        private async Task FetchDataForOthers(List<RequestStatus>? requestStatuses)
        {
            LoaderService.Show();

            // ToDictionary throws if two employees share an EmployeeId.
            _companyEmployees = NativeDataService.FetchAllEmployees().ToDictionary(x => x.EmployeeId, x => x);
            List<Guid> employeeGuids = _companyEmployees.Keys.ToList();

            // Without self-approval rights, the current user is dropped from the employee map
            // outside the All Requests tab. ProcessRequestData skips any request whose employee is
            // not in the map, so the user's own requests disappear from Approvals.
            if (!UserPermissionService.CanApproveTimeOffForSelf && SourceTab != TimeOffTabNumber.AllRequests)
            {
                employeeGuids.Remove(AppPrefsService.EmployeeGuid);
                _companyEmployees.Remove(AppPrefsService.EmployeeGuid);
            }

            var items = await TimeOffRemoteDataProvider.GetRequestsForOthers(requestStatuses!);
            InMemoryRequests = items.ToList();
            // Balances are fetched once per distinct employee that has at least one returned
            // request.
            await GetPlanBalancesForAll(InMemoryRequests.GroupBy(x => x.EmployeeGuid).Select(x => x.Key).ToList());
        }

        /// <summary>
        /// Processes the request data for employees, preparing the data in a format that can be easily displayed and manipulated in the UI.
        /// This method handles the transformation of raw request data and plan balance information into a more structured format,
        /// including grouping requests by year and week, and sorting them in a specific order.
        /// It is essential for organizing the requests in a way that is user-friendly and facilitates efficient management of the requests.
        /// </summary>
        /// <param name="items">The collection of employee requests to be processed.</param>
        /// <param name="employee">The Employee object for whom the requests are being processed, or null if processing for all employees.</param>
        private void ProcessRequestData(IEnumerable<EmployeeRequest> items, Employee employee)
        {
            foreach (var item in items)
            {
                // A null employee means the list spans many employees, so each request looks up
                // its owner in _companyEmployees. Requests with no matching employee are skipped
                // silently.
                Employee currentEmployee = employee is null ?
                                           _companyEmployees.Values.FirstOrDefault(x => x.EmployeeId == item.EmployeeGuid) :
                                           employee;

                if (currentEmployee is not null)
                {
                    _requests.Add(new EmployeeRequestViewModel
                    {
                        RequestItem = item,
                        EmployeeName = currentEmployee?.FormatName(AppPrefsService),
                        EmployeeNumber = currentEmployee?.EmployeeNumber,
                        EmployeeGuid = currentEmployee.EmployeeId,
                        PlanEmployeeId = item.PlanEmployeeId.ToString(),
                        AvailableBalance = item.AvailableBalance,
                        StartDateTime = item.StartDateTime,
                        EndDateTime = item.EndDateTime,
                        Status = item.Status,
                        PlanType = PlanBalances.FirstOrDefault(x => x.PlanEmployeeId == item.PlanEmployeeId)?.PlanType,
                        PlanTypeShort = GetPlanTypeShort(PlanBalances.FirstOrDefault(p => p.PlanEmployeeId == item.PlanEmployeeId)?.PlanType),
                        StatusColorClass = GetClassName(item.Status)
                    });
                }
            }

            // Requests are keyed by the calendar year of their start date plus the week number, so
            // two requests share a group only when both values match. Each group is sorted newest
            // first by start date and time.
            _groupedRequests = _requests.GroupBy(x => new YearWeekGrouping(x.StartDateTime.Year, GetIso8601WeekOfYear(x.StartDateTime, AppPrefsService.StartDayOfWeek)))
                                        .ToDictionary(x => x.Key, y => y.OrderByDescending(x => x.StartDateTime)
                                        .ToList());
        }

        private void HandleDataServiceError(Exception e)
        {
            NotificationService.ShowException(e, ConnectivityService, LocalizationService);

        }

        /// <summary>
        /// Weeks start on the given day, and week 1 is the first week with at least four days in
        /// the new year. The numbers match ISO 8601 only when dayOfWeek is Monday and the current
        /// culture's calendar is Gregorian.
        /// </summary>
        private static int GetIso8601WeekOfYear(DateTime date, DayOfWeek dayOfWeek)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            var calendarWeekRule = CalendarWeekRule.FirstFourDayWeek;
            return culture.Calendar.GetWeekOfYear(date, calendarWeekRule, dayOfWeek);
        }

        /// <summary>
        /// This walks back to the most recent startOfWeek on or before the date and drops the time.
        /// For example, a Wednesday (3) with a Monday start (1) gives diff 2, so it goes back 2
        /// days. A Sunday (0) with a Monday start gives -1, which becomes 6, so it goes back 6
        /// days.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (int)date.DayOfWeek - (int)startOfWeek;
            if (diff < 0) diff += 7;
            return date.AddDays(-1 * diff).Date;
        }

        /// <summary>
        /// The list is cleared before the call, so a failed fetch leaves no balances. Errors are
        /// reported but not rethrown, and the page continues without plan types.
        /// </summary>
        private async Task GetPlanBalancesForAll(List<Guid> employeeGuids)
        {
            PlanBalances.Clear();

            try
            {
                var planBalances = await TimeOffRemoteDataProvider.GetPlanBalances(employeeGuids);
                // This replaces the list instance rather than filling the cleared one.
                PlanBalances = planBalances.ToList();
                StateHasChanged();
            }
            catch (Exception e)
            {
                HandleDataServiceError(e);
            }
        }

        /// <summary>
        /// Like GetPlanBalancesForAll, this clears first and swallows errors after showing them, so
        /// the request list still loads.
        /// </summary>
        private async Task GetPlanBalancesByEmployeeGuid()
        {
            PlanBalances.Clear();
            try
            {
                var planBalances = await TimeOffRemoteDataProvider.GetPlanBalances(new List<Guid>() { EmployeeGuid });
                PlanBalances = planBalances.ToList();
                StateHasChanged();
            }
            catch (Exception e)
            {
                HandleDataServiceError(e);
            }
        }

        private string GetPlanTypeShort(string planType)
        {
            // Unrecognized plan types are shown in full, and null stays null.
            if (planType is not null && _planTypeShortNames.TryGetValue(planType, out string shortName))
            {
                return shortName;
            }
            return planType; // Fallback in case the plan type is not recognized
        }

        private string GetClassName(RequestStatus status)
        {
            // Any status outside the four known values is styled as canceled.
            return status switch
            {
                RequestStatus.Approved => "approved",
                RequestStatus.Denied => "denied",
                RequestStatus.Pending => "pending",
                RequestStatus.Canceled => "canceled",
                _ => "canceled",
            };
        }

        private void ShowNotification(string message, string themeColor, int closeAfter = 5000)
        {
            var notificationModel = new NotificationModel
            {
                Text = message,
                ThemeColor = themeColor,
                CloseAfter = closeAfter
            };

            NotificationService.Show(notificationModel);
        }

        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        private void ShowCheckBoxPopup()
        {
            // Each click toggles the popup, so the same button both opens and closes it.
            isCheckBoxPopupVisible = !isCheckBoxPopupVisible;
        }

        private void ExecuteFilterChangedCommand()
        {
            // This re-filters the cached InMemoryRequests from the last FetchDataForOthers call
            // without contacting the server. The checkboxes are rendered only on the All Requests
            // tab, which always fills that cache first.
            _requests.Clear();
            _groupedRequests.Clear();

            List<RequestStatus> statuses = checkBoxItems
                                                .Where(x => x.IsSelected)
                                                .Select(x => x.Status)
                                                .ToList();

            List<EmployeeRequest> items = InMemoryRequests
                                            .Where(x => statuses.Contains(x.Status))
                                            .ToList();

            ProcessRequestData(items, null);
            // No loader is shown on this path. Hiding it here only covers a loader left over from
            // earlier work.
            LoaderService.Hide();
            StateHasChanged();
        }
    }
}
