/*
 * Drives a weekly time card screen covering the current week and the five weeks before it, for one
 * or more selected employees. InitialUpdate restores the selected employees and the last viewed
 * week from the persistent cache. It then calls ReloadData, which fetches every card in the
 * six-week range at once, and UpdateWeeks groups the results into one TimeCardItem list per week.
 * Refresh shows the week at _pageOffset and saves its start date. Previous and next navigation
 * only move _pageOffset and call Refresh, without fetching again. Add and edit open the add-time
 * screen, while deletes call the remote service, wait on PolicyWaiter, and then reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Base;
using Fabric.Model.CloudFunction.Policy;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Punch.Dto;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.Extensions;
using Fabric.ViewModels.Utils;
using Newtonsoft.Json;
using ReactiveUI;
using Extras = Fabric.Services.Extras;
using Feature = Fabric.Services.AnalyticsService.Feature;
using Property = Fabric.Services.AnalyticsService.Property;
using Value = Fabric.Services.AnalyticsService.Value;

namespace Fabric.ViewModels
{
    public class TimeCardViewModel : BaseViewModel, IListableViewModel<TimeCardItem>
    {
        /// <summary>
        /// The fetch range starts PastWeekCount weeks before the current week and covers
        /// FutureWeekCount + 1 weeks forward, so with 5 and 0 it spans six weeks; TotalWeekCount is
        /// set on its own and has to match PastWeekCount + FutureWeekCount + 1.
        /// </summary>
        private const int PastWeekCount = 5;
        private const int FutureWeekCount = 0;

        /// <summary>
        /// Cache keys. The ids and the serialized employee data are stored and read as a pair, and
        /// DateKey holds the start of the last viewed week.
        /// </summary>
        private const string EmployeeIdsKey = "TimeCardViewModel.EmployeeIdsKey";
        public const string EmployeeDataKey = "TimeCardViewModel.EmployeeDataKey";
        private const string DateKey = "TimeCardViewModel.DateKey";
        /// <summary>
        /// Compared with TimeRecordEventArgs.Type only to tag the delete analytics event as a meal
        /// break.
        /// </summary>
        private const string MealBreakTypeName = "MealBreak";

        private string _weekDescription;
        private bool _canShowPreviousWeek;
        private bool _canShowNextWeek;
        private bool _canShowEmployeeMenu;
        private bool _isLoading;
        private string _weekStatusLabel;

        private readonly IAnalyticsService _analyticsService;
        private readonly IConnectivityService _connectivityService;
        private readonly ITimeCardDataProvider _timeCardDataProvider;
        private readonly IPolicyRemoteDataProvider _policyRemoteDataProvider;
        private readonly IPunchRemoteDataProvider _punchRemoteDataProvider;
        private readonly IDateTimeService _dateTimeService;
        private readonly ISessionService _sessionService;
        private readonly IAppPrefsService _appPrefsService;
        private readonly INativeDataService _nativeDataService;
        private readonly IUserPermissionService _userPermissionService;

        /// <summary>
        /// Index into _weeks, where 0 is the oldest week and TotalWeekCount - 1 is the current
        /// week.
        /// </summary>
        private int _pageOffset;
        private List<Employee> _employees;
        /// <summary>
        /// One entry per week, oldest first. It stays null until the first successful ReloadData.
        /// </summary>
        private IList<(DateTime weekStart, List<TimeCardItem> timeCards)> _weeks;
        private readonly DayOfWeek _startDayOfWeek;

        /// <summary>
        /// Set when the add-time screen reports a policy timeout, and consumed by ViewJustAppeared.
        /// </summary>
        private bool _shouldShowPolicyError;

        public RelayCommand ReloadCommand { get; }
        public RelayCommand ShowPreviousWeekCommand { get; }
        public RelayCommand ShowNextWeekCommand { get; }
        public RelayCommand ChooseEmployeeCommand { get; }
        public RelayCommand<TimeRecordEventArgs> DeleteTimeCommand { get; }
        public RelayCommand<TimeRecordEventArgs> EditTimeCommand { get; }
        public RelayCommand<TimeCardAddTimeEventArgs> AddTimeCommand { get; }
        public RelayCommand<TimeCardAddTimeEventArgs> AddMealBreakCommand { get; }

        public string WeekDescription
        {
            get => _weekDescription;
            set => this.RaiseAndSetIfChanged(ref _weekDescription, value);
        }

        public bool CanShowPreviousWeek
        {
            get => _canShowPreviousWeek;
            set => this.RaiseAndSetIfChanged(ref _canShowPreviousWeek, value);
        }

        public bool CanShowNextWeek
        {
            get => _canShowNextWeek;
            set => this.RaiseAndSetIfChanged(ref _canShowNextWeek, value);
        }

        public bool CanShowEmployeeMenu
        {
            get => _canShowEmployeeMenu;
            set => this.RaiseAndSetIfChanged(ref _canShowEmployeeMenu, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => this.RaiseAndSetIfChanged(ref _isLoading, value);
        }

        public string WeekStatusLabel
        {
            get => _weekStatusLabel;
            set => this.RaiseAndSetIfChanged(ref _weekStatusLabel, value);
        }

        public ObservableList<TimeCardItem> Items { get; private set; }

        private string OfflineEditingErrorMessage => L("Your device needs to be online to add/edit or delete time, please try again when you have an Internet connection.");

        private readonly int TotalWeekCount = 6;

        private string PolicyTimeOutErrorMessage => L("Your time card is taking longer than expected to update, please check back later");

        public TimeCardViewModel(IAnalyticsService analyticsService,
                IConnectivityService connectivityService,
                ITimeCardDataProvider timeCardDataProvider,
                IPunchRemoteDataProvider punchRemoteDataProvider,
                IPolicyRemoteDataProvider policyRemoteDataProvider,
                IDateTimeService dateTimeService,
                ILocalizationService localizationService,
                ISessionService sessionService,
                IAppPrefsService appPrefsService,
                IUserPermissionService userPermissionService,
                INativeDataService nativeDataService)
                : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _connectivityService = connectivityService;
            _timeCardDataProvider = timeCardDataProvider;
            _dateTimeService = dateTimeService;
            _sessionService = sessionService;
            _appPrefsService = appPrefsService;
            _nativeDataService = nativeDataService;
            _userPermissionService = userPermissionService;
            _punchRemoteDataProvider = punchRemoteDataProvider;
            _policyRemoteDataProvider = policyRemoteDataProvider;
            // Read once, so a later change to the preference has no effect on this instance.
            _startDayOfWeek = _appPrefsService.StartDayOfWeek;

            ShowPreviousWeekCommand = new RelayCommand(ShowPreviousWeek);
            ShowNextWeekCommand = new RelayCommand(ShowNextWeek);
            ChooseEmployeeCommand = new RelayCommand(ChooseEmployee);
            ReloadCommand = new RelayCommand(Reload);
            DeleteTimeCommand = new RelayCommand<TimeRecordEventArgs>(DeleteTime);
            EditTimeCommand = new RelayCommand<TimeRecordEventArgs>(EditTime);
            AddTimeCommand = new RelayCommand<TimeCardAddTimeEventArgs>(AddTime);
            AddMealBreakCommand = new RelayCommand<TimeCardAddTimeEventArgs>(AddMealBreak);

            Items = new ObservableList<TimeCardItem>();
        }

        public override async void InitialUpdate()
        {
            base.InitialUpdate();

            CanShowEmployeeMenu = true;

            if (!CanShowEmployeeMenu)
            {
                UpdateSelectedEmployees(new List<Guid>(), null);
            }
            else
            {
                // A cached selection is used only when both the id list and the serialized data
                // exist; otherwise the selection falls back to the signed-in employee alone.
                var employeeIds = _persistentCache.GetGuids(EmployeeIdsKey);
                var serializedEmployees = _persistentCache.GetString(EmployeeDataKey);
                if (employeeIds == null || serializedEmployees == null)
                {
                    _employees = new List<Employee> { CreateEmployee(_sessionService.CurrentSession.EmployeeId, _appPrefsService.EmployeeData) };
                }
                else
                {
                    // The deserialized array is index-aligned with employeeIds, and
                    // UpdateSelectedEmployees pairs the two by position.
                    var employeeData = serializedEmployees == null ? null : JsonConvert.DeserializeObject<string[]>(serializedEmployees);
                    UpdateSelectedEmployees(employeeIds, employeeData);
                }
            }

            // The saved page is turned into an offset from now. For example, a cached week that
            // started 14 days before this week gives 2 weeks and offset 5 - 2 = 3. Integer
            // division truncates, so 10 days counts as 1 week. With no cached date the offset is
            // 5, the current week. A date older than five weeks clamps to 0.
            var startOfWeek = _dateTimeService.Now.StartOfWeek(_startDayOfWeek);
            var lastWeekStart = _persistentCache.GetDateTime(DateKey) ?? startOfWeek;
            var daysSinceLastWeek = (int)(startOfWeek - lastWeekStart).TotalDays;
            var weeksSinceLastWeek = daysSinceLastWeek / 7;
            var lastWeekOffset = PastWeekCount - weeksSinceLastWeek;
            _pageOffset = Math.Min(Math.Max(0, lastWeekOffset), TotalWeekCount);

            // The guide is presented first, and the data reload still runs behind it.
            if (TimeCardGuideViewModel.ShouldShowGuide(_userPermissionService, _sessionService))
            {
                _navigationService.Present(Id, Screen.TimeCardGuide, Extras.Empty);
            }
            await ReloadData();
        }

        private async Task ReloadData()
        {
            // A call made while a load is running is dropped, not queued.
            if (IsLoading)
            {
                return;
            }

            var startOfWeek = _dateTimeService.Now.StartOfWeek(_startDayOfWeek);
            // With S as the current week start, the range runs from S - 35 days to S + 7 days - 1
            // second, which is the last second of the current week.
            var start = startOfWeek.AddDays(-7 * PastWeekCount);
            var end = startOfWeek.AddDays(7 * (FutureWeekCount + 1)).AddSeconds(-1);
            // Only personal time is requested when the user can neither add/edit nor delete time.
            var onlyPersonalTime = !_userPermissionService.CanAddAndEditTimeCards && !_userPermissionService.CanDeleteTimeRecords;

            IsLoading = true;

            try
            {
                // On failure, _weeks keeps its previous value, the page is not refreshed, and
                // IsLoading is still cleared after the catch.
                var timeCards = await _timeCardDataProvider.GetTimeCards(_employees.Select(e => e.EmployeeId), start, end, _startDayOfWeek, onlyPersonalTime);
                UpdateWeeks(timeCards, start, TotalWeekCount);
                Refresh();
            }
            catch (Exception exception)
            {
                ShowApiException(exception, nameof(ReloadData));
            }

            IsLoading = false;
        }

        private void UpdateWeeks(IEnumerable<TimeCard> timeCards, DateTime start, int weekCount)
        {
            // Week i starts at start + 7·i. Cards are matched to a week by exact StartOfWeek
            // equality, so a card whose start differs in day or time of day lands in no week.
            _weeks = Enumerable.Range(0, weekCount)
                .Select(i =>
                {
                    var startDate = start.AddDays(7 * i);
                    var weekTimeCards = timeCards.Where(t => t.StartOfWeek == startDate);
                    // Every selected employee gets an item even when they have no cards that week.
                    // Items are sorted by the employee of each employee's first card, so employees
                    // with no cards are compared with a null key. The name falls back to "-" when
                    // FormatName returns null.
                    var cards = _employees
                        .Select(e => (e, cards: weekTimeCards.Where(c => c.Employee.EmployeeId == e.EmployeeId)))
                        .OrderBy(t => t.cards.FirstOrDefault()?.Employee, new Fabric.ViewModels.Utils.EmployeeComparer(_appPrefsService))
                        .Select(e => new TimeCardItem(e.cards,
                            startDate,
                            startDate.AddDays(7),
                            e.e.FormatName(_appPrefsService) ?? "-",
                            e.e.EmployeeId,
                            _localizationService,
                            _appPrefsService,
                            _userPermissionService,
                            _nativeDataService.UserHasMealPolicy(e.e.EmployeeId),
                            true))
                        .ToList();
                    return (startDate, cards);
                })
                .ToList();
        }

        private void Refresh()
        {
            // An offset outside _weeks yields the default tuple, whose default weekStart makes the
            // whole update below be skipped.
            var week = _weeks.ElementAtOrDefault(_pageOffset);
            if (week.weekStart != default(DateTime))
            {
                // Previous is disabled on the oldest week, and next is disabled on the current
                // week.
                CanShowPreviousWeek = _pageOffset > 0;
                CanShowNextWeek = _pageOffset < TotalWeekCount - 1;

                var endDate = week.weekStart.AddDays(7);
                // For example, a week starting on a Monday ends at the next Monday 00:00. Showing
                // one minute earlier makes the label read through Sunday.
                var renderedEndDate = endDate.AddMinutes(-1); // 1 minute before the start of next week start date
                var culture = _localizationService.GetCultureForUser();
                WeekDescription = L("{0} – {1}", week.weekStart.ToString("MMM d", culture), renderedEndDate.ToString("MMM d", culture));

                // The week is labelled Closed if any employee's card in it has ShowClosedLabel
                // set.
                if (week.timeCards.Any(t => t.ShowClosedLabel))
                {
                    WeekStatusLabel = L("Closed");
                }
                else
                {
                    WeekStatusLabel = string.Empty;
                }

                // The list contents are swapped in a single Set between BeginUpdate and
                // CommitUpdate.
                Items.BeginUpdate();
                Items.Set(week.timeCards);
                Items.CommitUpdate();

                // Saved so the next InitialUpdate can turn this date back into an offset.
                _persistentCache.Put(DateKey, week.weekStart);
            }
        }

        /// <summary>
        /// Builds an Employee from a pipe-separated record. The names and number are filled only
        /// when field 0 is "ED", from fields 2–6, and field 1 is not read. A literal "null" in
        /// field 6 becomes a null number. An "ED" record with fewer than seven fields throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static Employee CreateEmployee(Guid id, string data)
        {
            var employee = new Employee
            {
                EmployeeId = id
            };

            if (data == null)
            {
                return employee;
            }

            var split = data.Split('|');

            if (split[0] == "ED")
            {
                employee.EmployeeFirstName = split[2];
                employee.EmployeeMiddleName = split[3];
                employee.EmployeeLastName = split[4];
                employee.EmployeeSuffix = split[5];
                employee.EmployeeNumber = split[6] == "null" ? null : split[6];
            }

            return employee;
        }

        /// <summary>
        /// When ids are given, each id is paired with the data entry at the same position, so
        /// employeeData must be non-null and at least as long as employeeIds. The result is sorted
        /// with EmployeeComparer. An empty id list falls back to the signed-in employee.
        /// </summary>
        private void UpdateSelectedEmployees(IEnumerable<Guid> employeeIds, IEnumerable<string> employeeData)
        {
            if (employeeIds.Any())
            {
                _employees = Enumerable.Range(0, employeeIds.Count())
                    .Select(i => CreateEmployee(employeeIds.ElementAt(i), employeeData.ElementAt(i)))
                    .OrderBy(e => e, new Fabric.ViewModels.Utils.EmployeeComparer(_appPrefsService))
                    .ToList();
            }
            else
            {
                _employees = new List<Employee>
                {
                    CreateEmployee(_sessionService.CurrentSession.EmployeeId, _appPrefsService.EmployeeData)
                };
            }
        }

        public override void Bind()
        {
            base.Bind();

            // Records a screen view, plus a separate event when the device is offline at bind
            // time.
            _analyticsService.Show(Feature.TimeCard);
            if (!_connectivityService.HasConnectivity)
            {
                _analyticsService.Custom(Feature.TimeCard, Property.NoConnectivity, Value.Show);
            }
        }

        public override void Unbind()
        {
            base.Unbind();
            // Clears the flag so the guard in ReloadData does not stay closed after the view
            // unbinds during a load.
            IsLoading = false;
        }

        public override async void ScreenDismissed(Screen screen, string extras)
        {
            base.ScreenDismissed(screen, extras);

            // Results from any other screen are ignored here.
            switch (screen)
            {
                case Screen.EmployeeChooser:
                    await EmployeeChooserScreenDismissed(new Extras(extras));
                    break;
                case Screen.TimeCardAddTime:
                    await TimeCardAddTimeScreenDismissed(new Extras(extras));
                    break;
            }
        }

        /// <summary>
        /// Called by the view when it becomes visible. It shows the policy timeout message recorded
        /// by TimeCardAddTimeScreenDismissed once, then clears the flag.
        /// </summary>
        public void ViewJustAppeared()
        {
            if (_shouldShowPolicyError)
            {
                _navigationService.ShowSnackbar(PolicyTimeOutErrorMessage);
                _shouldShowPolicyError = false;
            }
        }

        private async void Reload()
        {
            _analyticsService.Tap(Feature.TimeCard, Property.ReloadTimeCard);
            await ReloadData();
        }

        private void ShowPreviousWeek()
        {
            // The history event fires only when leaving the current week, and it is checked before
            // the guard.
            if (_pageOffset == TotalWeekCount - 1)
            {
                _analyticsService.Custom(Feature.TimeCard, Property.ShowWeekHistory, Value.False);
            }
            if (CanShowPreviousWeek)
            {
                _pageOffset--;
                Refresh();
            }
        }

        private void ShowNextWeek()
        {
            if (CanShowNextWeek)
            {
                _pageOffset++;
                Refresh();
            }
        }

        private void ChooseEmployee()
        {
            var extras = new Extras();
            extras.Put("returnEmployeeDetail", true);
            extras.Put("multipleEmployee", true);
            extras.Put("allowChooseGroup", true);
            // The current selection is passed so the chooser opens with these employees
            // preselected.
            var ids = _employees?.Select(p => p.EmployeeId)?.ToList();
            if (ids != null)
            {
                extras.Put(Constants.ExtraKeys.SelectedGuids, (IList<Guid>)ids);
            }
            _navigationService.Present(Id, Screen.EmployeeChooser, extras);
        }

        /// <summary>
        /// Analytics are recorded before the offline check and the confirmation prompt, so they are
        /// logged even when nothing is deleted. Records whose type contains "AutoLunch" go through
        /// the time-record delete, and all others go through the punch delete.
        /// </summary>
        private async void DeleteTime(TimeRecordEventArgs args)
        {
            _analyticsService.Tap(Feature.TimeCard, Property.DeleteTimeRecord);
            if (args.Type == MealBreakTypeName)
            {
                _analyticsService.Custom(Feature.TimeCard, Property.DeleteTimeRecord, Value.MealBreak);
            }

            if (_sessionService.CurrentSession.EmployeeId == args.EmployeeId)
            {
                _analyticsService.Custom(Feature.TimeCard, Property.DeleteTimeRecord, Value.Personal);
            }
            else
            {
                _analyticsService.Custom(Feature.TimeCard, Property.DeleteTimeRecord, Value.Employee);
            }

            if (!_connectivityService.HasConnectivity)
            {
                _navigationService.ShowSnackbar(OfflineEditingErrorMessage);
                return;
            }

            if (!await _navigationService.ShowPrompt(L("Delete"), L("Are you sure you want to delete this? Deleting time cannot be undone."), L("Delete"), L("Cancel"), true))
            {
                return;
            }

            if (args.Type.Contains("AutoLunch"))
            {
                await DeleteAutoLunch(args);
            }
            else
            {
                await DeleteTimeRecord(args);
            }
        }

        /// <summary>
        /// Deletes the punches within the week currently shown, from its start to its last minute.
        /// It then waits for the policy result identified by the returned row key. A timeout only
        /// shows a snackbar, and the reload still runs. The busy overlay is hidden after both
        /// success and failure.
        /// </summary>
        private async Task DeleteTimeRecord(TimeRecordEventArgs args)
        {
            BusyText = L("Deleting time");
            IsBusyVisible = true;

            var week = _weeks.ElementAtOrDefault(_pageOffset);
            var startDate = week.weekStart;
            var endDate = week.weekStart.AddDays(7).AddMinutes(-1);
            try
            {
                var response = await _punchRemoteDataProvider.DeletePunches(args.EmployeeId, args.StartPunchId, startDate, endDate, args.StopPunchId);

                BusyText = L("Updating time card");
                if (!await PolicyWaiter.WaitForTimeCards(args.EmployeeId, startDate, response.policyRowKey, _policyRemoteDataProvider, _appPrefsService))
                {
                    _navigationService.ShowSnackbar(PolicyTimeOutErrorMessage);
                }
                await ReloadData();
            }
            catch (Exception e)
            {
                ShowApiException(e, nameof(DeleteTimeRecord));
            }

            IsBusyVisible = false;
        }

        /// <summary>
        /// Sends a minimal record with only the id and the start and stop times. StartDateTime must
        /// have a value; if it does not, .Value throws inside the try, and the exception is logged
        /// by ShowApiException.
        /// </summary>
        private async Task DeleteAutoLunch(TimeRecordEventArgs args)
        {
            BusyText = L("Deleting time");
            IsBusyVisible = true;
            var record = new TimeRecord()
            {
                TimeRecordId = args.TimeRecordId,
                StartTime = args.StartDateTime,
                StopTime = args.StopDateTime
            };
            try
            {
                var id = await _timeCardDataProvider.DeleteTimeRecord(args.EmployeeId, record);
                BusyText = L("Updating time card");
                if (!await PolicyWaiter.WaitForTimeCards(args.EmployeeId, args.StartDateTime.Value, id, _policyRemoteDataProvider, _appPrefsService))
                {
                    _navigationService.ShowSnackbar(PolicyTimeOutErrorMessage);
                }
                await ReloadData();
            }
            catch (Exception e)
            {
                ShowApiException(e, nameof(DeleteAutoLunch));
            }

            IsBusyVisible = false;
        }

        /// <summary>
        /// Ignored while loading and refused while offline. The record is read from the local store
        /// by id and passed to the add-time screen as JSON. The meal-break flag comes from the
        /// stored record's type, not from args.Type.
        /// </summary>
        private void EditTime(TimeRecordEventArgs args)
        {
            if (IsLoading)
            {
                return;
            }

            if (!_connectivityService.HasConnectivity)
            {
                _navigationService.ShowSnackbar(OfflineEditingErrorMessage);
                return;
            }

            _analyticsService.Tap(Feature.TimeCard, Property.EditTimeRecord);
            if (_sessionService.CurrentSession.EmployeeId == args.EmployeeId)
            {
                _analyticsService.Custom(Feature.TimeCard, Property.EditTimeRecord, Value.Personal);
            }
            else
            {
                _analyticsService.Custom(Feature.TimeCard, Property.EditTimeRecord, Value.Employee);
            }

            var record = _timeCardDataProvider.GetLocalById(args.TimeRecordId);
            var serialized = JsonConvert.SerializeObject(record);
            var isMealBreak = record.Type == TimeRecordType.MealBreak;
            var extras = BuildAddTimeExtras(serialized, args.EmployeeId, isMealBreak, Property.EditTimeRecord);
            _navigationService.Present(Id, Screen.TimeCardAddTime, extras);
        }

        /// <summary>
        /// Opens the add-time screen with no existing record and without the meal-break flag.
        /// </summary>
        private void AddTime(TimeCardAddTimeEventArgs args)
        {
            if (IsLoading)
            {
                return;
            }

            if (!_connectivityService.HasConnectivity)
            {
                _navigationService.ShowSnackbar(OfflineEditingErrorMessage);
                return;
            }

            _analyticsService.Tap(Feature.TimeCard, Property.AddTimeRecord);
            if (_sessionService.CurrentSession.EmployeeId == args.EmployeeId)
            {
                _analyticsService.Custom(Feature.TimeCard, Property.AddTimeRecord, Value.Personal);
            }
            else
            {
                _analyticsService.Custom(Feature.TimeCard, Property.AddTimeRecord, Value.Employee);
            }

            var extras = BuildAddTimeExtras(null, args.EmployeeId, false, Property.AddTimeRecord);
            _navigationService.Present(Id, Screen.TimeCardAddTime, extras);
        }

        /// <summary>
        /// Same guards as AddTime. It adds the meal-break flag and the tapped work date, which
        /// AddTime does not pass.
        /// </summary>
        private void AddMealBreak(TimeCardAddTimeEventArgs args)
        {
            if (IsLoading)
            {
                return;
            }

            if (!_connectivityService.HasConnectivity)
            {
                _navigationService.ShowSnackbar(OfflineEditingErrorMessage);
                return;
            }

            _analyticsService.Tap(Feature.TimeCard, Property.AddTimeRecord);
            _analyticsService.Custom(Feature.TimeCard, Property.AddTimeRecord, Value.MealBreak);
            if (_sessionService.CurrentSession.EmployeeId == args.EmployeeId)
            {
                _analyticsService.Custom(Feature.TimeCard, Property.AddTimeRecord, Value.Personal);
            }
            else
            {
                _analyticsService.Custom(Feature.TimeCard, Property.AddTimeRecord, Value.Employee);
            }

            var extras = BuildAddTimeExtras(null, args.EmployeeId, true, Property.AddTimeRecord);
            extras.Put(Constants.ExtraKeys.WorkDate, args.WorkDate);
            _navigationService.Present(Id, Screen.TimeCardAddTime, extras);
        }

        /// <summary>
        /// Passes the start of the week shown and the shown item's IsNextWeekAvailable for the
        /// employee. Items.First throws if that employee has no item on the current page. The
        /// meal-break analytics event is recorded here as well.
        /// </summary>
        private Extras BuildAddTimeExtras(string existingItem, Guid employeeId, bool isMealBreak, Property property)
        {
            var extras = new Extras();
            extras.Put("EmployeeIdArg", employeeId);
            extras.Put(Constants.ExtraKeys.FirstDayOfWeek, _weeks.ElementAtOrDefault(_pageOffset).weekStart);
            var timeCardItem = Items.First(i => i.EmployeeId == employeeId);
            extras.Put(Constants.ExtraKeys.IsNextWeekAvailable, timeCardItem.IsNextWeekAvailable);
            if (existingItem != null)
            {
                extras.Put(Constants.ExtraKeys.TimeRecord, existingItem);
            }

            if (isMealBreak)
            {
                extras.Put(Constants.ExtraKeys.IsMealBreak, true);
                _analyticsService.Custom(Feature.TimeCard, property, Value.MealBreak);
            }

            return extras;
        }

        /// <summary>
        /// While offline, the chooser's result is discarded and the previous selection is kept.
        /// </summary>
        private async Task EmployeeChooserScreenDismissed(Extras extras)
        {
            if (!_connectivityService.HasConnectivity)
            {
                _navigationService.ShowSnackbar(OfflineEditingErrorMessage);
                return;
            }

            var employeeIds = extras.GetGuidList("employeeIds");
            var employeeData = extras.GetStringList("employeeNames");

            // Logs an event when the selection changes from the signed-in employee alone to more
            // than one employee.
            if (_employees?.Count == 1)
            {
                var currentId = _employees?.First().EmployeeId;
                if (currentId == _sessionService.CurrentSession.EmployeeId && employeeIds.Count > 1)
                {
                    _analyticsService.Custom(Feature.TimeCard, Property.EmployeeChangedFrom, Value.Self);
                }
            }

            UpdateSelectedEmployees(employeeIds, employeeData);
            var serializedEmployees = JsonConvert.SerializeObject(employeeData);

            // Both lists are stored together, because InitialUpdate only restores a selection when
            // both keys are present.
            _persistentCache.Put(EmployeeIdsKey, (IEnumerable<Guid>)employeeIds);
            _persistentCache.Put(EmployeeDataKey, serializedEmployees);

            await ReloadData();
        }

        /// <summary>
        /// The error flag is only recorded here and is shown later by ViewJustAppeared. A reload
        /// happens only when ShouldRefreshAfterSave is present and true.
        /// </summary>
        private async Task TimeCardAddTimeScreenDismissed(Extras extras)
        {
            if (extras.HasExtra("DisplayErrorOnUpdatingTimeCard"))
            {
                _shouldShowPolicyError = true;
            }

            if (extras.HasExtra("ShouldRefreshAfterSave") && extras.GetBool("ShouldRefreshAfterSave"))
            {
                await ReloadData();
            }
        }

        /// <summary>
        /// Every failure is logged together with the connectivity state, but only a
        /// ServiceException shows a snackbar; any other exception is logged only.
        /// </summary>
        private void ShowApiException(Exception exception, string methodName)
        {
            LogHost.Default.Error($"TCVM:{methodName} failed ({(_connectivityService.HasConnectivity ? "network ok" : "no network")})");

            if (exception is ServiceException)
            {
                _navigationService.ShowSnackbar(_connectivityService.HasConnectivity ? L("There was a problem, try again.") : L("Internet not available."));
            }
        }
    }
}
