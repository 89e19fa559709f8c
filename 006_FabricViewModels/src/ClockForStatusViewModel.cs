/*
 * Shows the employees who are currently clocked in, split into working and on a meal break, and
 * lets the user pick some of them to clock out, start a break or end a break. UpdateList reads
 * clock events from the native data service, narrows them to the employeeGuids extra when one is
 * given, and builds rows sorted by name with every row checked. It also sets which buttons show.
 * UpdateEmployeeCheck later only enables or disables the visible buttons as rows are checked or
 * unchecked. Each command presents the next screen with the checked employees' Guids, in
 * uppercase, in the extras. Bind subscribes to ClockEventComplete so the list is rebuilt after
 * each clock action, and Unbind drops that subscription.
 */
using System;
using System.Collections.Generic;
using ReactiveUI;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.Model.DataObjects;
using Fabric.ViewModels.Extensions;
using Fabric.Base;
using Fabric.ViewModels.Utils;
using System.Linq;

namespace Fabric.ViewModels
{
    public class ClockForStatusViewModel : BaseViewModel
    {
        private string _clockedInTitleLabel;
        private string _inMealBreakTitleLabel;
        private string _startMealBreakButtonText;
        private bool _isStartMealBreakViewVisible;
        private bool _isStartMealBreakButtonEnabled;
        private bool _isStartMealBreakButtonVisible;
        private string _endMealBreakButtonText;
        private bool _isEndMealBreakViewVisible;
        private bool _isEndMealBreakButtonEnabled;
        private string _clockOutButtonText;
        private bool _isClockOutButtonVisible;
        private bool _isClockOutButtonEnabled;
        private int _triggerUpdateItemsList;

        private readonly IAnalyticsService _analyticsService;
        private readonly INativeDataService _nativeDataService;
        private readonly IAppPrefsService _appPrefsService;
        private readonly INotificationService _notificationService;

        /// <summary>
        /// Employee filter taken from the extras; null means every event is shown, and once set it
        /// stays in place for later rebuilds.
        /// </summary>
        private List<Guid> _employeeGuids;
        /// <summary>
        /// True when the screen was opened with a crew name; it hides the clock-out button and lets
        /// the meal-break commands forward the selected date.
        /// </summary>
        private bool _hasUserTappedMealBreakButton;
        private string _selectedDateTime;
        /// <summary>
        /// Subscription handle from Bind, which Unbind needs in order to unsubscribe.
        /// </summary>
        private Guid _token;

        public RelayCommand ClockOutCommand { get; }
        public RelayCommand StartMealBreakCommand { get; }
        public RelayCommand EndMealBreakCommand { get; }

        /// <summary>
        /// Localized texts are upper-cased here, so every caption built from these properties
        /// appears in capitals.
        /// </summary>
        private string _startMealBreakText
        {
            get => L("Start meal break").ToUpper();
        }

        private string _endMealBreakText
        {
            get => L("End Meal Break").ToUpper();
        }

        private string _clockOutText
        {
            get => L("Clock out").ToUpper();
        }

        private string _clockedInText
        {
            get => L("Clocked in").ToUpper();
        }

        private string _mealBreakText
        {
            get => L("Meal Break").ToUpper();
        }

        public string ClockedInTitleLabel
        {
            get => _clockedInTitleLabel;
            set => this.RaiseAndSetIfChanged(ref _clockedInTitleLabel, value);
        }

        public string InMealBreakTitleLabel
        {
            get => _inMealBreakTitleLabel;
            set => this.RaiseAndSetIfChanged(ref _inMealBreakTitleLabel, value);
        }

        public string StartMealBreakButtonText
        {
            get => _startMealBreakButtonText;
            set => this.RaiseAndSetIfChanged(ref _startMealBreakButtonText, value);
        }

        public bool IsClockedInViewVisible
        {
            get => _isStartMealBreakViewVisible;
            set => this.RaiseAndSetIfChanged(ref _isStartMealBreakViewVisible, value);
        }

        public bool IsStartMealBreakButtonEnabled
        {
            get => _isStartMealBreakButtonEnabled;
            set => this.RaiseAndSetIfChanged(ref _isStartMealBreakButtonEnabled, value);
        }

        public bool IsStartMealBreakButtonVisible
        {
            get => _isStartMealBreakButtonVisible;
            set => this.RaiseAndSetIfChanged(ref _isStartMealBreakButtonVisible, value);
        }

        public string EndMealBreakButtonText
        {
            get => _endMealBreakButtonText;
            set => this.RaiseAndSetIfChanged(ref _endMealBreakButtonText, value);
        }

        public bool IsMealBreakViewVisible
        {
            get => _isEndMealBreakViewVisible;
            set => this.RaiseAndSetIfChanged(ref _isEndMealBreakViewVisible, value);
        }

        public bool IsEndMealBreakButtonEnabled
        {
            get => _isEndMealBreakButtonEnabled;
            set => this.RaiseAndSetIfChanged(ref _isEndMealBreakButtonEnabled, value);
        }

        public string ClockOutButtonText
        {
            get => _clockOutButtonText;
            set => this.RaiseAndSetIfChanged(ref _clockOutButtonText, value);
        }

        public bool IsClockOutButtonVisible
        {
            get => _isClockOutButtonVisible;
            set => this.RaiseAndSetIfChanged(ref _isClockOutButtonVisible, value);
        }

        public bool IsClockOutButtonEnabled
        {
            get => _isClockOutButtonEnabled;
            set => this.RaiseAndSetIfChanged(ref _isClockOutButtonEnabled, value);
        }

        public int TriggerUpdateItemsList
        {
            get => _triggerUpdateItemsList;
            set => this.RaiseAndSetIfChanged(ref _triggerUpdateItemsList, value);
        }

        /// <summary>
        /// A new sorted list replaces this on every UpdateList call, and it raises no change
        /// notification itself; TriggerUpdateItemsList is what tells the view to read it again.
        /// </summary>
        public List<ClockForStatusItem> Items { get; private set; }

        public ClockForStatusViewModel(ILocalizationService localizationService, IAnalyticsService analyticsService, INativeDataService nativeDataService, IAppPrefsService appPrefsService, INotificationService notificationService, ISessionService sessionService) : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _nativeDataService = nativeDataService;
            _appPrefsService = appPrefsService;
            _notificationService = notificationService;

            // Captions are written straight to the backing fields, so no change notifications fire
            // while the object is being built.
            _clockedInTitleLabel = _clockedInText;
            _inMealBreakTitleLabel = _mealBreakText;
            _startMealBreakButtonText = _startMealBreakText;
            _endMealBreakButtonText = _endMealBreakText;
            _clockOutButtonText = _clockOutText;

            ClockOutCommand = new RelayCommand(ExecuteClockOutCommand);
            StartMealBreakCommand = new RelayCommand(ExecuteStartMealBreakCommand);
            EndMealBreakCommand = new RelayCommand(ExecuteEndMealBreakCommand);

            Items = new List<ClockForStatusItem>();
        }

        public override void InitialUpdate()
        {
            base.InitialUpdate();

            // A crewName extra marks the crew path: the title becomes the crew name and the
            // selectedDate extra is kept so the commands can forward it.
            if (_extras.HasExtra("crewName"))
            {
                _hasUserTappedMealBreakButton = true;
                _selectedDateTime = _extras.GetString("selectedDate");
                Title = _extras.GetString("crewName");
            }
            else
            {
                Title = L("Active Employee Status");
            }

            _analyticsService.Show(AnalyticsService.Feature.MEALBREAK);
            UpdateList();
        }

        public void UpdateList()
        {
            // Rebuilds the rows from scratch, so any checks the user cleared come back on after
            // each call, including the refresh after ClockEventComplete.
            IList<KnownEvent> events = _nativeDataService.FetchEmployeesClockedInWithMealBreak();

            if (_extras.HasExtra("employeeGuids"))
            {
                _employeeGuids = _extras.GetGuidList("employeeGuids").ToList();
            }

            Items.Clear();
            foreach (KnownEvent knownEvent in events)
            {
                // An event is dropped when it has no employee, when its employee is outside the
                // filter, or when DateTime.TryParse rejects its date string in the current
                // culture; only the first and third cases are logged.
                if (knownEvent.Employee == null)
                {
                    LogHost.Default.Error("CFSVM:InitialUpdate:EmployeeNotFound");
                    continue;
                }

                if (_employeeGuids != null)
                {
                    if (!_employeeGuids.Contains(knownEvent.Employee.EmployeeId))
                    {
                        continue;
                    }
                }

                if (!DateTime.TryParse(knownEvent.EventDateTime, out DateTime eventDateTime))
                {
                    LogHost.Default.Error("CFSVM:InitialUpdate:InvalidDateTime");
                    continue;
                }

                Items.Add(new ClockForStatusItem()
                {
                    EmployeeGuid = knownEvent.Employee.EmployeeId,
                    EmployeeName = knownEvent.Employee.FormatName(_appPrefsService),
                    LocationName = knownEvent.LocationName,
                    CostCodeName = knownEvent.CostCodeName,
                    StartDateTime = eventDateTime,
                    IsOnMealBreak = knownEvent.IsOnMealBreak,
                    IsCheckOn = true,
                    EmployeeHasMealBreakPolicy = knownEvent.EmployeeHasMealBreakPolicy
                });
            }

            // Example: row A is working and has a meal-break policy, row B is working without one,
            // and row C is on a break. The clocked-in view shows, and clock-out shows unless the
            // crew path is active. Start meal break shows because of A, and the meal-break view
            // shows because of C. Visible and enabled start out equal because every row is
            // checked.
            IsClockedInViewVisible = Items.Any(x => !x.IsOnMealBreak);
            IsClockOutButtonVisible = IsClockOutButtonEnabled = IsClockedInViewVisible && !_hasUserTappedMealBreakButton;
            IsStartMealBreakButtonVisible = IsStartMealBreakButtonEnabled = Items.Any(x => !x.IsOnMealBreak && x.EmployeeHasMealBreakPolicy);
            IsMealBreakViewVisible = IsEndMealBreakButtonEnabled = Items.Any(x => x.IsOnMealBreak);

            // Sorting by name and then bumping the counter makes the view redraw once, with the
            // finished list.
            Items = Items.OrderBy(x => x.EmployeeName).ToList();
            TriggerUpdateItemsList++;
        }

        public override void Bind()
        {
            base.Bind();

            // Any ClockEventComplete notification rebuilds the list; the notification data is
            // ignored.
            _token = _notificationService.Subscribe("ClockEventComplete", data =>
            {
                UpdateList();
            });
        }

        public override void Unbind()
        {
            base.Unbind();

            _notificationService.Unsubscribe(_token);
        }

        /// <summary>
        /// Only enabled states change here; visibility stays as UpdateList set it, and an unknown
        /// Guid only logs an error.
        /// </summary>
        public void UpdateEmployeeCheck(Guid employeeGuid, bool isCheckOn)
        {
            var item = Items.FirstOrDefault(x => x.EmployeeGuid == employeeGuid);

            if (item != null)
            {
                item.IsCheckOn = isCheckOn;
                UpdateButtonsEnability();
            }
            else
            {
                LogHost.Default.Error("CFSVM:UpdateEmployeeCheck:EmployeeNotFound");
            }
        }

        /// <summary>
        /// Each visible button is enabled when at least one checked row qualifies for it, using the
        /// same row rules UpdateList used for visibility. Example: unchecking A leaves B as the
        /// only working row, so clock-out stays enabled but start meal break turns off because B
        /// has no policy.
        /// </summary>
        private void UpdateButtonsEnability()
        {
            if (IsClockedInViewVisible)
            {
                if (IsClockOutButtonVisible)
                    IsClockOutButtonEnabled = Items.Any(x => !x.IsOnMealBreak && x.IsCheckOn);

                if (IsStartMealBreakButtonVisible)
                    IsStartMealBreakButtonEnabled = Items.Any(x => !x.IsOnMealBreak && x.EmployeeHasMealBreakPolicy && x.IsCheckOn);
            }

            if (IsMealBreakViewVisible)
            {
                IsEndMealBreakButtonEnabled = Items.Any(x => x.IsOnMealBreak && x.IsCheckOn);
            }
        }

        private void ExecuteEndMealBreakCommand()
        {
            // selectedDate is forwarded only on the crew path, and only when a date was supplied.
            var extras = new Extras();

            if (_hasUserTappedMealBreakButton && !string.IsNullOrEmpty(_selectedDateTime))
            {
                extras.Put("selectedDate", _selectedDateTime);
            }

            extras.Put("mealBreakAnalyticsFeature", AnalyticsService.Feature.MEALBREAK.StringValueOf());
            extras.Put("IsClockFor", "");
            // isEndingMealBreak sets this request apart from the start command, which sends
            // activityGuid instead.
            extras.Put("isEndingMealBreak", "");

            // Only checked rows that are on a break are sent; employeeName is added only when
            // exactly one employee is chosen.
            List<ClockForStatusItem> selectedItems = Items.Where(x => x.IsCheckOn && x.IsOnMealBreak).ToList();
            extras.Put("employeeGuids", selectedItems.Select(x => x.EmployeeGuid.ToString().ToUpper()).ToList());

            if (selectedItems.Count == 1)
            {
                extras.Put("employeeName", selectedItems.First().EmployeeName);
            }

            _analyticsService.Tap(AnalyticsService.Feature.MEALBREAK, AnalyticsService.Property.BUTTON_STATUS_END_MEAL_BREAK_PRESENTED);
            _navigationService.Present(Id, Screen.ClockForActivity, extras);
        }

        private void ExecuteStartMealBreakCommand()
        {
            // The analytics path value depends on the filter and the selection. Example: with a
            // filter of three Guids and all three rows selected and eligible, every selected Guid
            // is in the filter, so MULTI is sent.
            List<ClockForStatusItem> selectedItems = Items.Where(x => x.IsCheckOn && !x.IsOnMealBreak && x.EmployeeHasMealBreakPolicy).ToList();
            if (_employeeGuids != null && selectedItems.Count == _employeeGuids.Count)
            {
                IEnumerable<Guid> includedEmployees = selectedItems.Select(x => x.EmployeeGuid);

                if (!includedEmployees.Except(_employeeGuids).Any())
                {
                    _analyticsService.Custom(AnalyticsService.Feature.CLOCK, AnalyticsService.Property.MEALBREAK_PATH, AnalyticsService.Value.MEALBREAK_MULTI);
                }
                else
                {
                    _analyticsService.Custom(AnalyticsService.Feature.CLOCK, AnalyticsService.Property.MEALBREAK_PATH, AnalyticsService.Value.MEALBREAK_MULTI_SUBSET);
                }
            }
            else if (_employeeGuids != null || selectedItems.Count > 1)
            {
                // Reached with a filter whose count differs from the selection, for example two of
                // three selected, or with more than one row selected and no filter; both count as
                // a subset.
                _analyticsService.Custom(AnalyticsService.Feature.CLOCK, AnalyticsService.Property.MEALBREAK_PATH, AnalyticsService.Value.MEALBREAK_MULTI_SUBSET);
            }
            else if (selectedItems.Count == 1 && selectedItems.First().EmployeeGuid.Equals(_appPrefsService.EmployeeGuid))
            {
                // With no filter and a single selection, OWN is sent when that employee's Guid
                // equals the app's stored employee Guid; every other case, including an empty
                // selection, falls through to MULTI_NOT_OWN.
                _analyticsService.Custom(AnalyticsService.Feature.CLOCK, AnalyticsService.Property.MEALBREAK_PATH, AnalyticsService.Value.MEALBREAK_OWN);
            }
            else
            {
                _analyticsService.Custom(AnalyticsService.Feature.CLOCK, AnalyticsService.Property.MEALBREAK_PATH, AnalyticsService.Value.MEALBREAK_MULTI_NOT_OWN);
            }
            

            var extras = new Extras();
            if (_hasUserTappedMealBreakButton && !string.IsNullOrEmpty(_selectedDateTime))
            {
                extras.Put("selectedDate", _selectedDateTime);
            }
            extras.Put("mealBreakAnalyticsFeature", AnalyticsService.Feature.MEALBREAK.StringValueOf());
            extras.Put("IsClockFor", "");

            // Passes the meal-break cost code as the activity, in uppercase like the employee
            // Guids.
            extras.Put("activityGuid", Constants.MealBreakCostCodeGuid.ToString().ToUpper());

            extras.Put("employeeGuids", selectedItems.Select(x => x.EmployeeGuid.ToString().ToUpper()).ToList());
            if (selectedItems.Count == 1)
            {
                extras.Put("employeeName", selectedItems.First().EmployeeName);
            }

            _navigationService.Present(Id, Screen.ClockForActivity, extras);
        }

        private void ExecuteClockOutCommand()
        {
            // Unlike the meal-break commands, clock-out never forwards the selected date, and
            // isBulkClockOut is put as a boolean rather than as an empty string.
            var extras = new Extras();

            extras.Put("mealBreakAnalyticsFeature", AnalyticsService.Feature.MEALBREAK.StringValueOf());
            extras.Put("IsClockFor", "");
            extras.Put("isBulkClockOut", true);

            // Only checked working rows are sent; rows on a break are left out even when they are
            // checked.
            List<ClockForStatusItem> selectedItems = Items.Where(x => x.IsCheckOn && !x.IsOnMealBreak).ToList();
            extras.Put("employeeGuids", selectedItems.Select(x => x.EmployeeGuid.ToString().ToUpper()).ToList());

            if (selectedItems.Count == 1)
            {
                extras.Put("employeeName", selectedItems.First().EmployeeName);
            }

            _analyticsService.Tap(AnalyticsService.Feature.MEALBREAK, AnalyticsService.Property.BUTTON_STATUS_CLOCK_OUT_PRESSED);
            _navigationService.Present(Id, Screen.ClockOut, extras);
        }
    }
}
