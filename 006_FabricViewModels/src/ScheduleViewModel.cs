/*
 * Builds the schedule list for one or more chosen employees and opens the clock-in, shift-details
 * and employee-chooser screens. InitialUpdate restores the selection from the persistent cache, or
 * uses the signed-in employee if the cache is empty. Fetch then requests schedules, and Update
 * turns them into ScheduleEmployeeModel rows in Items. The chooser's result comes back through
 * ScreenDismissed, which rebuilds SelectedEmployees, writes it back to the cache and fetches
 * again. IsLoading is the shared guard: Fetch and ChooseEmployees do nothing while it is set, and
 * Update and the error and completion callbacks clear it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Fabric.Services.Data.Schedule;
using Fabric.Services.Data.UserSession;
using Fabric.ViewModels.Extensions;
using Fabric.ViewModels.Schedule;
using Fabric.ViewModels.Utils;
using Newtonsoft.Json;
using ReactiveUI;
using static Fabric.Base.EnumExtensions;

namespace Fabric.ViewModels
{
    public class ScheduleViewModel : BaseViewModel, IListableViewModel<ScheduleEmployeeModel>
    {
        /// <summary>
        /// Cache keys for the current selection. The first stores the employee ids. The second
        /// stores a JSON string array of pipe-separated name records, paired with the ids by
        /// position.
        /// </summary>
        public const string EmployeeIdsKey = "ScheduleViewModel.EmployeeIdsKey";
        public const string EmployeeDataKey = "ScheduleViewModel.EmployeeDataKey";

        #region Fields

        bool _isLoading;
        bool _canClockIn;
        string _clockInText;
        string _dateRangeText;

        readonly IAnalyticsService _analyticsService;
        readonly IConnectivityService _connectivityService;
        readonly IScheduleDataService _scheduleDataService;
        readonly IDateTimeService _dateTimeService;
        readonly INotificationService _notificationService;
        readonly ISessionService _sessionService;
        readonly IAppPrefsService _appPrefsService;
        readonly IUserPermissionService _userPermissionService;
        /// <summary>
        /// Read once from app preferences in the constructor; Fetch uses it to find the start of
        /// the current week.
        /// </summary>
        readonly DayOfWeek _startDayOfWeek;

        #endregion

        #region Commands

        public RelayCommand ReloadCommand { get; }
        public RelayCommand<ClockInParameters> ClockInCommand { get; }
        public RelayCommand<ShiftDetailsParameters> ShowDetailsCommand { get; }

        #endregion

        // Choose employee button action
        public RelayCommand ChooseEmployeesCommand { get; }

        // FlatList is buggy if exposed as IEnumerable
        public ObservableList<ScheduleEmployeeModel> Items { get; private set; }

        #region Properties

        public bool IsLoading
        {
            get { return _isLoading; }
            set { this.RaiseAndSetIfChanged(ref _isLoading, value); }
        }

        public bool CanClockIn
        {
            get { return _canClockIn; }
            set { this.RaiseAndSetIfChanged(ref _canClockIn, value); }
        }

        public string ClockInText
        {
            get { return _clockInText; }
            set { this.RaiseAndSetIfChanged(ref _clockInText, value); }
        }

        public string DateRangeText
        {
            get { return _dateRangeText; }
            set { this.RaiseAndSetIfChanged(ref _dateRangeText, value); }
        }

        // Persisted setting
        public IList<Employee> SelectedEmployees { get; set; }

        #endregion

        public ScheduleViewModel(
            IAnalyticsService analyticsService,
            IConnectivityService connectivityService,
            IScheduleDataService scheduleDataService,
            IDateTimeService dateTimeService,
            ILocalizationService localizationService,
            ISessionService sessionService,
            INotificationService notificationService,
            IUserPermissionService userPermissionService,
            IAppPrefsService appPrefsService)
            : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _connectivityService = connectivityService;
            _scheduleDataService = scheduleDataService;
            _dateTimeService = dateTimeService;
            _notificationService = notificationService;
            _sessionService = sessionService;
            _appPrefsService = appPrefsService;
            _userPermissionService = userPermissionService;
            _startDayOfWeek = _appPrefsService.StartDayOfWeek;

            ReloadCommand = new RelayCommand(Reload);
            ClockInCommand = new RelayCommand<ClockInParameters>(ClockIn);
            ShowDetailsCommand = new RelayCommand<ShiftDetailsParameters>(ShowDetails);
            ChooseEmployeesCommand = new RelayCommand(ChooseEmployees);
            Items = new ObservableList<ScheduleEmployeeModel>();

            ClockInText = L("Clock in").ToUpper();
            Title = L("Schedules");

            // Show the actual date range
            var startDate = DateTime.Now;
            // The label covers seven calendar days, today plus six, which is the same window
            // Update keeps shifts for.
            var endDate = startDate.AddDays(6);

            // This allows us to get formatting specific to cultures that use the same language.
            var culture = _localizationService.GetCultureForUser();
            DateRangeText = L("{0} – {1}", startDate.Date.ToString("MMM d", culture), endDate.ToString("MMM d", culture));

            // Only show the Clock In button if enabled
            CanClockIn = _userPermissionService.CanClockInToSchedule;
        }

        public override void InitialUpdate()
        {
            base.InitialUpdate();

            // Only an analytics event; loading still goes ahead when offline.
            if (!_connectivityService.HasConnectivity)
            {
                _analyticsService.Custom(
                    AnalyticsService.Feature.Schedule,
                    AnalyticsService.Property.Offline,
                    AnalyticsService.Value.Load);
            }

            // A selection is restored only if both cache entries exist. If either is missing, the
            // list starts with just the signed-in employee, described by the profile data in app
            // preferences.
            var employeeIdsCache = _persistentCache.GetGuids(EmployeeIdsKey);
            var employeeDataCache =_persistentCache.GetString(EmployeeDataKey);
            Console.WriteLine($"ScheduleViewModel.InitialUpdate: {EmployeeIdsKey}: {employeeIdsCache}");
            Console.WriteLine($"ScheduleViewModel.InitialUpdate: ScheduleViewModel.EmployeeDataKey: {employeeDataCache}");

            if (employeeIdsCache == null || employeeDataCache == null)
            {
                SelectedEmployees = new List<Employee>
                {
                    CreateEmployee(_sessionService.CurrentSession.EmployeeId, _appPrefsService.EmployeeData)
                };
            } else {
                // ScreenDismissed stored these names as JSON; UpdateSelectedEmployees pairs them
                // with the cached ids by index.
                var nameCache = employeeDataCache == null ? null : JsonConvert.DeserializeObject<string[]>(employeeDataCache);
                Console.WriteLine("ScheduleViewModel.InitialUpdate: nameList: " + string.Join(",", nameCache));
                UpdateSelectedEmployees(employeeIdsCache, nameCache);
            }
            // Runs after SelectedEmployees is set, because Fetch builds its request from that
            // list.
            Fetch();
        }

        public override void Bind()
        {
            base.Bind();
            _analyticsService.Show(AnalyticsService.Feature.Schedule);
        }

        #region Commands

        void Reload()
        {
            _analyticsService.Tap(AnalyticsService.Feature.Schedule, AnalyticsService.Property.Refresh);

            Fetch();
        }

        void ClockIn(ClockInParameters clockInParameters)
        {
            _analyticsService.Tap(AnalyticsService.Feature.Schedule, AnalyticsService.Property.ClockIn);

            // Being offline is only recorded; the clock-in screen still opens.
            if (!_connectivityService.HasConnectivity)
            {
                _analyticsService.Custom(
                    AnalyticsService.Feature.Schedule, 
                    AnalyticsService.Property.ClockIn, 
                    AnalyticsService.Value.Offline);
            }

            // Intent data
            var extras = new Extras();
            // Guids go into the extras as strings.
            extras.Put("jobsiteName", clockInParameters.LocationName);
            extras.Put("jobsiteGuid", clockInParameters.LocationId.ToString());
            extras.Put("activityName", clockInParameters.CostCodeName);
            extras.Put("activityGuid", clockInParameters.CostCodeId.ToString());
            extras.Put("clockInAnalyticsFeature", AnalyticsService.Feature.Schedule.StringValueOf());
            extras.Put("enableInsideGeofence", true);// on schedule screen only in geofence can be clocked in
            _navigationService.Present(Id, Screen.ClockIn, extras);
        }

        void ShowDetails(ShiftDetailsParameters shiftDetailsParameters)
        {
            _analyticsService.Tap(AnalyticsService.Feature.ScheduleDetails, AnalyticsService.Property.Address);

            if (!_connectivityService.HasConnectivity)
            {
                _analyticsService.Custom(
                    AnalyticsService.Feature.ScheduleDetails, 
                    AnalyticsService.Property.Address,
                    AnalyticsService.Value.Offline);
            }

            var extras = new Extras();
            extras.Put(Constants.ExtraKeys.LocationName, shiftDetailsParameters.LocationName);
            extras.Put(Constants.ExtraKeys.AddressLine1, shiftDetailsParameters.AddressLine1);
            extras.Put(Constants.ExtraKeys.AddressLine2, shiftDetailsParameters.AddressLine2);
            extras.Put(Constants.ExtraKeys.LocationCity, shiftDetailsParameters.LocationCity);
            extras.Put(Constants.ExtraKeys.LocationState, shiftDetailsParameters.LocationState);
            extras.Put(Constants.ExtraKeys.LocationZipCode, shiftDetailsParameters.LocationZipCode);
            // Missing coordinates are sent as 0, so the details screen reads 0 rather than null
            // for them.
            extras.Put(Constants.ExtraKeys.LocationLatitude, shiftDetailsParameters.LocationLatitude ?? 0);
            extras.Put(Constants.ExtraKeys.LocationLongitude, shiftDetailsParameters.LocationLongitude ?? 0);
            _navigationService.Present(Id, Screen.ShiftDetails, extras);
        }

        void ChooseEmployees()
        {
            // Ignored while a fetch is running, so the selection is not replaced during loading.
            if (IsLoading)
            {
                return;
            }

            var extras = new Extras();

            // The choose form returns Employee objects
            extras.Put("returnEmployeeDetail", true);

            // Multiple employee selection
            extras.Put("multipleEmployee", true);

            // Allow choosing of groups
            extras.Put("allowChooseGroup", true);

            // The chooser opens with the current selection preselected; its result returns through
            // ScreenDismissed.
            var selectedIds = SelectedEmployees.Select(p => p.EmployeeId).ToList();
            if (selectedIds != null)
            {
                extras.Put(Constants.ExtraKeys.SelectedGuids, selectedIds);
            }

            _navigationService.Present(Id, Screen.EmployeeChoose, extras);
        }

        #endregion

        #region Data

        void Fetch()
        {
            // Only one request runs at a time, so a Reload tap during loading is dropped.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;

            // Arithmetic example: if startOfWeek falls three days before today, the span passed
            // below ends 14 days after startOfWeek, which is 11 days after today. Update later
            // narrows shifts to today through six days ahead.
            var startOfWeek = _dateTimeService.Now.StartOfWeek(_startDayOfWeek);
            // The request carries the selected employees as EmployeeV2 records, copied field by
            // field from each Employee.
            var employees = SelectedEmployees.Select(x => new EmployeeV2
            {
                Id = x.EmployeeId,
                FirstName = x.EmployeeFirstName,
                LastName = x.EmployeeLastName,
                MiddleName = x.EmployeeMiddleName,
                Suffix = x.EmployeeSuffix,
                Number = x.EmployeeNumber,
            }).ToList();
            
            // Update receives the results, the second callback handles failure and the third
            // handles completion. Every path clears IsLoading, so the next Fetch is not blocked.
            O(_scheduleDataService.Request(employees, DateTime.Today, startOfWeek.AddDays(14), startOfWeek)
                .Execute(
                    Update,
                    e =>
                    {
                        LogHost.Default.Error($"SHVM:{nameof(Fetch)} failed ({(_connectivityService.HasConnectivity ? "network ok" : "no network")})");

                        // Only a ServiceException shows a message, worded according to current
                        // connectivity. Any other error is only logged, and IsLoading is reset.
                        if (e is ServiceException)
                        {
                            var message = _connectivityService.HasConnectivity
                                ? _localizationService.Localize("There was a problem, try again.")
                                : _localizationService.Localize("Internet not available.");

                            _navigationService.ShowSnackbar(message);
                        }

                        IsLoading = false;
                    },
                    () =>
                    {
                        IsLoading = false;
                    }));
        }

        /// <summary>
        /// Builds one row per selected employee from the fetched schedules and replaces Items with
        /// them. Rows follow EmployeeComparer order, except that the signed-in employee is moved to
        /// the front.
        /// </summary>
        void Update(IEnumerable<Model.DataObjects.Schedule> schedules)
        {
            try
            {
                var employeeId = _sessionService.CurrentSession.EmployeeId;
                var start = DateTime.Today;
                var end = start.AddDays(6);
                var employees = SelectedEmployees.OrderBy(e => e, new EmployeeComparer(_appPrefsService)).Select(emp =>
                {
                    ScheduleEmployeeModel item = null;
                    // Schedules are matched to employees by id; an employee with no matching
                    // schedule gets a placeholder row.
                    var schedule = schedules.FirstOrDefault(s => s.Employee.Id == emp.EmployeeId);
                    var detailsButtonText = L("Details").ToUpper();

                    // The filter below changes the fetched schedule in place. It keeps shifts
                    // whose from date is today or later and whose to date is at most six days
                    // ahead, so a shift that crosses that end date is dropped.
                    if (schedule != null)
                    {
                        // Filter appropriate dates
                        schedule.Shifts = schedule.Shifts.Where(s => s.FromDate.Date >= start && s.ToDate.Date <= end).ToList();

                        // ScheduleEmployeeModel
                        var noScheduleText = L("No schedule to display");
                        var updatedText = _localizationService.Localize("Current as of: {0}", _localizationService.PreciseTimeWithDate(schedule.LastUpdated));
                        // A row offers clock-in only if the permission is granted and the row
                        // belongs to the signed-in employee.
                        var canClockIn = CanClockIn && schedule.Employee.Id == employeeId;

                        item = new ScheduleEmployeeModel(
                            schedule, ClockInText, canClockIn, noScheduleText, updatedText, _localizationService, _appPrefsService)
                        {
                            ShowDetailsButton = true,
                            DetailsButtonText = detailsButtonText,
                        };
                        item.Update();
                    }
                    else
                    {
						var noScheduleText = L("Schedule not available while offline");
						var updatedText = string.Empty;

                        // Placeholder row: an empty Schedule, clock-in off and details hidden. Its
                        // id and name come from the selection, because there is no schedule to
                        // read them from.
                        item = new ScheduleEmployeeModel(new Model.DataObjects.Schedule(), ClockInText, false, noScheduleText, updatedText, _localizationService, _appPrefsService)
                        {
                            DetailsButtonText = detailsButtonText,
                            ShowDetailsButton = false,
                            EmployeeId = emp.EmployeeId,
                            EmployeeName = emp.FormatName(_appPrefsService),
                            EmployeeImage = null,
                            ScheduleDays = new List<ScheduleDayModel>(),
                        };
                    }

                    return item;
                }).ToList();

                // Always put the current user at the beginning of the list
                var currentUser = employees.FirstOrDefault(x => x.EmployeeId == employeeId);
                // Moves the signed-in employee to the top; if they are not selected, the comparer
                // order is kept.
                if (currentUser != null)
                {
                    employees.Remove(currentUser);
                    employees.Insert(0, currentUser);
                }

                // Set is wrapped in BeginUpdate and CommitUpdate; any further edits to Items
                // belong inside the same pair.
                Items.BeginUpdate();
                Items.Set(employees);
                Items.CommitUpdate();
            }
            finally
            {
                // Cleared even if building the rows throws, so a failed Update does not leave
                // Fetch blocked.
                IsLoading = false;
            }
        }
        

        /// <summary>
        /// Handles only the employee chooser's result. The returned ids and name records replace
        /// the selection, are saved under the two cache keys for the next InitialUpdate, and
        /// trigger a fresh fetch.
        /// </summary>
        public override void ScreenDismissed(Screen screen, string strExtras)
        {
            base.ScreenDismissed(screen, strExtras); 
            var extras = new Extras(strExtras);
            if (screen == Screen.EmployeeChoose)
            {
                // The two lists are parallel: entry i of the names describes entry i of the ids.
                var ids = extras.GetGuidList("employeeIds");
                var employeeData = extras.GetStringList("employeeNames");
                UpdateSelectedEmployees(ids, employeeData);
                var employeeDataJSON = JsonConvert.SerializeObject(employeeData);
                
                _persistentCache.Put(EmployeeIdsKey, ids);
                _persistentCache.Put(EmployeeDataKey, employeeDataJSON);

                // Count people clicking on the Select button after selecting more than one employee
                if (SelectedEmployees.Count > 1)
                {
                    _analyticsService.Custom(
                        AnalyticsService.Feature.Schedule,
                        AnalyticsService.Property.Select, 
                        AnalyticsService.Value.MultipleEmployees);
                }
                
                // Calls Reload rather than Fetch, so a new selection is also recorded as a refresh
                // tap.
                Reload();
            }
        }

        /// <summary>
        /// Moves the signed-in employee, if selected, to index 0 of SelectedEmployees. The list
        /// must be mutable, as the lists built in UpdateSelectedEmployees are.
        /// </summary>
        void SelectCurrentEmployee()
        {
            var employeeId = _sessionService.CurrentSession.EmployeeId;
            var currentUser = SelectedEmployees?.FirstOrDefault(x => x.EmployeeId == employeeId);
            if (currentUser != null)
            {
                SelectedEmployees?.Remove(currentUser);
                SelectedEmployees?.Insert(0, currentUser);
            }
        }

        /// <summary>
        /// Rebuilds SelectedEmployees from parallel sequences: for every id at index i,
        /// employeeData must have an entry at i. The result is sorted by EmployeeComparer, and then
        /// the signed-in employee is moved first. An empty id sequence falls back to the signed-in
        /// employee alone. Example: ids [a, b] with records [ra, rb] give employees built from (a,
        /// ra) and (b, rb).
        /// </summary>
        protected void UpdateSelectedEmployees(IEnumerable<Guid> employeeIds, IEnumerable<string> employeeData)
        {
            if (employeeIds.Any())
            {
                var users = Enumerable.Range(0, employeeIds.Count()).Select(i =>
                {
                    var id = employeeIds.ElementAt(i);
                    var data = employeeData.ElementAt(i);
                    return CreateEmployee(id, data);
                }).OrderBy(e => e,
                    new EmployeeComparer(_appPrefsService));
                SelectedEmployees = users.ToList(); 
            }
            else 
            {
                SelectedEmployees = new List<Employee>
                {
                    CreateEmployee(_sessionService.CurrentSession.EmployeeId, _appPrefsService.EmployeeData)
                }; 
            }
            SelectCurrentEmployee();
        }

        /// <summary>
        /// Returns an Employee with the given id; names are filled only when data is a
        /// pipe-separated record whose first field equals the literal checked below. A null record,
        /// or one with a different first field, gives an Employee with only the id. A matching
        /// record needs at least seven fields: indexes 2 to 6 hold first, middle and last name,
        /// suffix and number, and index 1 is not read. The text null in the number field becomes a
        /// real null.
        /// </summary>
        public static Employee CreateEmployee(Guid id, string data)
        {
            var employee = new Employee();
            employee.EmployeeId = id;

            if (data == null)
            {
                return employee;
            }

            var nameData = data.Split('|');
            if (nameData[0] == "ED")
            {
                employee.EmployeeFirstName = nameData[2];
                employee.EmployeeMiddleName = nameData[3];
                employee.EmployeeLastName = nameData[4];
                employee.EmployeeSuffix = nameData[5];
                employee.EmployeeNumber = nameData[6] == "null" ? null:nameData[6]; 
            }
            return employee;
        }

        #endregion
    }

    /// <summary>
    /// The location and cost code of the shift being clocked into; ClockIn copies these into the
    /// clock-in screen's extras.
    /// </summary>
    public class ClockInParameters
    {
        public string LocationName { get; set; }
        public Guid LocationId { get; set; }
        public string CostCodeName { get; set; }
        public Guid CostCodeId { get; set; }
    }
}
