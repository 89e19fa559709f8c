/*
 * Holds the state of the signed-in employee's own time clock screen and turns it into bound texts,
 * flags and commands. The host pushes facts in through UpdateClockedInState, SetSyncState,
 * SetClockedInStateForOthers and SetMealBreakInfo, which store private fields. ApplyClockState and
 * Tick derive the visible properties from those fields. Tick runs once a second from the timer
 * that Bind starts, and also after Update and after each accepted clock report, so the current
 * time, elapsed time and position icon stay current. Each command records an analytics tap and
 * then either presents a host screen with extras or, for sync, sends the host a notification.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using ReactiveUI;
using Fabric.Base;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.TimeClock;
using Fabric.ViewModels.Utils;

namespace Fabric.ViewModels
{
    /// <summary>
    /// The signed-in employee's own time clock: the clock state the host reports through
    /// UpdateClockedInState, the elapsed time, Go and Stop, the meal break, the sync state, the
    /// others-clocked-in bar, the default location and cost code, and the position icon. Clock
    /// events themselves run on the host's ClockIn, ClockOut and MealBreak screens.
    /// </summary>
    public class TimeClockViewModel : BaseViewModel
    {
        private readonly IAppPrefsService _appPrefsService;
        private readonly INativeDataService _nativeDataService;
        private readonly IUserPermissionService _userPermissionService;
        private readonly IDateTimeService _dateTimeService;
        private readonly INotificationService _notificationService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IPositionService _positionService;

        /// <summary>
        /// This is false until the first clock report arrives. While it is false, any report is
        /// accepted whatever its touch date, and the In/Break/Out label stays hidden.
        /// </summary>
        private bool _isStateKnown;
        /// <summary>
        /// The touch date of the newest accepted clock event; the start time and elapsed time are
        /// measured from it, and later reports are compared against it.
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;
        /// <summary>
        /// The location of the newest accepted event, or Guid.Empty before any; it becomes the
        /// jobsite when a meal break starts and the jobsite extra for the clocked-in list.
        /// </summary>
        private Guid _locationId;
        /// <summary>
        /// This stays default until SetSyncState runs, and Tick leaves LastSyncDateText alone while
        /// it does.
        /// </summary>
        private DateTime _lastSyncDate;
        /// <summary>
        /// This is null until the host sends meal break info; while it is null, ending a break
        /// passes no prior job.
        /// </summary>
        private MealBreakInfo _mealBreakInfo;

        private string _employeeName;
        private string _elapsedTimeText = string.Empty;
        private ClockState _clockState = ClockState.ClockedOut;
        private bool _isClockedInStateVisible;
        private bool _isElapsedTimeVisible;
        private string _clockedInStateText = string.Empty;
        private string _startTimeText = string.Empty;
        private string _locationText = string.Empty;
        private string _costCodeText = string.Empty;
        private PositionIcon _positionIcon = PositionIcon.Empty;
        /// <summary>
        /// It starts Hidden, so the first tap while on the clock asks to show the details.
        /// </summary>
        private ClockedInDetailState _clockedInDetailState = ClockedInDetailState.Hidden;
        private string _currentTimeText = string.Empty;
        private string _currentDateText = string.Empty;
        private string _goButtonText;
        private string _stopButtonText;
        private bool _isGoEnabled;
        private bool _isStopEnabled;
        private bool _isStopOverrideVisible;
        private string _mealBreakButtonText;
        private bool _isMealBreakButtonEnabled;
        private bool _isMealBreakButtonVisible;
        private string _syncNeededText;
        private string _localizedSyncWord;
        private bool _isSyncNeeded;
        private string _lastSyncDateText = string.Empty;
        private bool _isOthersBarVisible;
        private string _othersClockedInTitle = string.Empty;
        private string _othersClockedInSubtitle = string.Empty;
        private string _defaultCostCodeText = string.Empty;
        private string _defaultLocationText = string.Empty;
        private bool _isDefaultSet;

        public string EmployeeName { get => _employeeName; set => this.RaiseAndSetIfChanged(ref _employeeName, value); }
        public string ElapsedTimeText { get => _elapsedTimeText; set => this.RaiseAndSetIfChanged(ref _elapsedTimeText, value); }
        /// <summary>
        /// ApplyClockState, Tick and the commands read this to decide what is enabled and what the
        /// meal break button does.
        /// </summary>
        public ClockState ClockState { get => _clockState; set => this.RaiseAndSetIfChanged(ref _clockState, value); }
        public bool IsClockedInStateVisible { get => _isClockedInStateVisible; set => this.RaiseAndSetIfChanged(ref _isClockedInStateVisible, value); }
        public bool IsElapsedTimeVisible { get => _isElapsedTimeVisible; set => this.RaiseAndSetIfChanged(ref _isElapsedTimeVisible, value); }
        public string ClockedInStateText { get => _clockedInStateText; set => this.RaiseAndSetIfChanged(ref _clockedInStateText, value); }
        public string StartTimeText { get => _startTimeText; set => this.RaiseAndSetIfChanged(ref _startTimeText, value); }
        public string LocationText { get => _locationText; set => this.RaiseAndSetIfChanged(ref _locationText, value); }
        public string CostCodeText { get => _costCodeText; set => this.RaiseAndSetIfChanged(ref _costCodeText, value); }
        public PositionIcon PositionIcon { get => _positionIcon; set => this.RaiseAndSetIfChanged(ref _positionIcon, value); }

        /// <summary>
        /// Written by ToggleTimeDetailsCommand (a request to show or hide) and by the fragment,
        /// which reports its animation and the final state back.
        /// </summary>
        public ClockedInDetailState ClockedInDetailState { get => _clockedInDetailState; set => this.RaiseAndSetIfChanged(ref _clockedInDetailState, value); }
        /// <summary>
        /// Tick formats this with the short time pattern "t" of the employee's culture.
        /// </summary>
        public string CurrentTimeText { get => _currentTimeText; set => this.RaiseAndSetIfChanged(ref _currentTimeText, value); }
        public string CurrentDateText { get => _currentDateText; set => this.RaiseAndSetIfChanged(ref _currentDateText, value); }
        public string GoButtonText { get => _goButtonText; set => this.RaiseAndSetIfChanged(ref _goButtonText, value); }
        public string StopButtonText { get => _stopButtonText; set => this.RaiseAndSetIfChanged(ref _stopButtonText, value); }
        public bool IsGoEnabled { get => _isGoEnabled; set => this.RaiseAndSetIfChanged(ref _isGoEnabled, value); }
        /// <summary>
        /// ApplyClockState sets IsStopEnabled and IsStopOverrideVisible as opposites, so after it
        /// runs only one of Stop and its override is usable.
        /// </summary>
        public bool IsStopEnabled { get => _isStopEnabled; set => this.RaiseAndSetIfChanged(ref _isStopEnabled, value); }
        public bool IsStopOverrideVisible { get => _isStopOverrideVisible; set => this.RaiseAndSetIfChanged(ref _isStopOverrideVisible, value); }
        public string MealBreakButtonText { get => _mealBreakButtonText; set => this.RaiseAndSetIfChanged(ref _mealBreakButtonText, value); }
        public bool IsMealBreakButtonEnabled { get => _isMealBreakButtonEnabled; set => this.RaiseAndSetIfChanged(ref _isMealBreakButtonEnabled, value); }
        public bool IsMealBreakButtonVisible { get => _isMealBreakButtonVisible; set => this.RaiseAndSetIfChanged(ref _isMealBreakButtonVisible, value); }
        public string SyncNeededText { get => _syncNeededText; set => this.RaiseAndSetIfChanged(ref _syncNeededText, value); }

        /// <summary>The word inside SyncNeededText that the fragment makes tappable for SyncCommand.</summary>
        public string LocalizedSyncWord { get => _localizedSyncWord; set => this.RaiseAndSetIfChanged(ref _localizedSyncWord, value); }
        public bool IsSyncNeeded { get => _isSyncNeeded; set => this.RaiseAndSetIfChanged(ref _isSyncNeeded, value); }
        public string LastSyncDateText { get => _lastSyncDateText; set => this.RaiseAndSetIfChanged(ref _lastSyncDateText, value); }
        /// <summary>
        /// This is set once in the constructor from the permission, and Update does not re-read it.
        /// </summary>
        public bool IsOthersBarVisible { get => _isOthersBarVisible; set => this.RaiseAndSetIfChanged(ref _isOthersBarVisible, value); }
        public string OthersClockedInTitle { get => _othersClockedInTitle; set => this.RaiseAndSetIfChanged(ref _othersClockedInTitle, value); }
        public string OthersClockedInSubtitle { get => _othersClockedInSubtitle; set => this.RaiseAndSetIfChanged(ref _othersClockedInSubtitle, value); }
        public string DefaultCostCodeText { get => _defaultCostCodeText; set => this.RaiseAndSetIfChanged(ref _defaultCostCodeText, value); }
        public string DefaultLocationText { get => _defaultLocationText; set => this.RaiseAndSetIfChanged(ref _defaultLocationText, value); }
        /// <summary>
        /// UpdateDefaults sets this to true when at least one of the two default lines has text.
        /// </summary>
        public bool IsDefaultSet { get => _isDefaultSet; set => this.RaiseAndSetIfChanged(ref _isDefaultSet, value); }

        public RelayCommand ClockInCommand { get; }
        public RelayCommand ClockOutCommand { get; }
        public RelayCommand ClockOutOverrideCommand { get; }
        public RelayCommand MealBreakCommand { get; }
        public RelayCommand SyncCommand { get; }
        public RelayCommand ShowClockedInListScreenCommand { get; }
        public RelayCommand ShowCurrentPositionScreenCommand { get; }
        public RelayCommand ToggleTimeDetailsCommand { get; }

        public TimeClockViewModel(
            ILocalizationService localizationService,
            ISessionService sessionService,
            IAppPrefsService appPrefsService,
            INativeDataService nativeDataService,
            IUserPermissionService userPermissionService,
            IDateTimeService dateTimeService,
            INotificationService notificationService,
            IAnalyticsService analyticsService,
            IPositionService positionService)
            : base(localizationService, sessionService)
        {
            _appPrefsService = appPrefsService;
            _nativeDataService = nativeDataService;
            _userPermissionService = userPermissionService;
            _dateTimeService = dateTimeService;
            _notificationService = notificationService;
            _analyticsService = analyticsService;
            _positionService = positionService;

            // The texts go straight into the backing fields, so no change notification fires
            // before the view is bound.
            _goButtonText = L("Go");
            _stopButtonText = L("Stop");
            _mealBreakButtonText = L("Meal Break");
            _localizedSyncWord = L("Sync");
            _syncNeededText = L("Sync needed");

            // Go, Stop and the meal break run only while their buttons are enabled.
            ClockInCommand = new RelayCommand(ClockIn, () => IsGoEnabled);
            ClockOutCommand = new RelayCommand(ClockOut, () => IsStopEnabled);
            ClockOutOverrideCommand = new RelayCommand(ClockOutOverride, () => IsStopOverrideVisible);
            MealBreakCommand = new RelayCommand(MealBreak, () => IsMealBreakButtonEnabled);
            // Sync, the two navigation commands and the details toggle have no canExecute, so they
            // can always run.
            SyncCommand = new RelayCommand(Sync);
            ShowClockedInListScreenCommand = new RelayCommand(ShowClockedInListScreen);
            ShowCurrentPositionScreenCommand = new RelayCommand(ShowCurrentPositionScreen);
            ToggleTimeDetailsCommand = new RelayCommand(ToggleTimeDetails);

            EmployeeName = _appPrefsService.EmployeeName;
            IsOthersBarVisible = _userPermissionService.CanReadWhosHere;
            // Starts the others bar with the zero-employee title and an empty subtitle until the
            // host reports counts.
            SetClockedInStateForOthers(0, 0, 0);
            // With no report yet, this gives the clocked-out layout: the label is hidden, Go is
            // enabled, Stop is disabled, the override is shown and the meal break button is
            // disabled.
            ApplyClockState();
        }

        public override void InitialUpdate()
        {
            base.InitialUpdate();
            // Records the screen view once, then fills everything through Update.
            _analyticsService.Show(AnalyticsService.Feature.TimeClock);
            Update();
        }

        /// <summary>
        /// Re-reads what can change while the screen is away: the name, the defaults, the meal
        /// policy, and the clock and position.
        /// </summary>
        public override void Update()
        {
            base.Update();
            EmployeeName = _appPrefsService.EmployeeName;
            UpdateDefaults();
            // The button's visibility follows the meal policy on each Update, while
            // ApplyClockState decides whether the button is enabled.
            IsMealBreakButtonVisible = _nativeDataService.UserHasMealPolicy();
            // Refreshes the clock texts at once instead of waiting up to a second for the timer.
            Tick();
        }

        public override void Bind()
        {
            base.Bind();
            // Fires at once and then every second, so the clock and the elapsed time stay current.
            O(Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1)).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => Tick()));
        }

        /// <summary>
        /// The host reports the employee's latest clock event. Only a newer event replaces the
        /// state, so a stale or repeated report is ignored.
        /// </summary>
        public void UpdateClockedInState(ClockState clockState, DateTime touchDate, string locationDescription, string costCodeDescription, Guid locationId)
        {
            LogHost.Default.Debug($"TCVM:UCIS:{clockState}:{touchDate}:{_startTime}");
            // Example: after an accepted event at 9:00, a report at 8:55 or another at 9:00
            // returns here, while one at 9:05 replaces the state.
            if (_isStateKnown && touchDate <= _startTime)
            {
                return;
            }

            // From here the report is accepted: the known flag, start time, location and
            // ClockState all change before any text is derived.
            _isStateKnown = true;
            _startTime = touchDate;
            _locationId = locationId;
            ClockState = clockState;

            // Only a clocked-in event keeps the location and cost code texts, and a null text is
            // treated as empty.
            switch (clockState)
            {
                case ClockState.ClockedIn:
                    LocationText = locationDescription ?? string.Empty;
                    CostCodeText = costCodeDescription ?? string.Empty;
                    break;
                default:
                    // A break shows only its start time; a clocked-out employee has no details.
                    LocationText = string.Empty;
                    CostCodeText = string.Empty;
                    break;
            }

            ApplyClockState();
            // Tick follows so that the start time and elapsed time reflect the new event at once.
            Tick();
        }

        public void SetSyncState(bool isSyncNeeded, DateTime lastSyncDate)
        {
            // LastSyncDateText is written here at once, and every Tick rewrites it afterwards as
            // long as the date is not default.
            IsSyncNeeded = isSyncNeeded;
            _lastSyncDate = lastSyncDate;
            LastSyncDateText = L("Updated {0}", _localizationService.PreciseTimeWithDate(_lastSyncDate));
        }

        public void SetClockedInStateForOthers(int employeeCount, int locationCount, int costCodeCount)
        {
            // Zero and one have their own strings; any other count, a negative one included, uses
            // the "{0} employees clocked in" form.
            switch (employeeCount)
            {
                case 0:
                    OthersClockedInTitle = L("No employees clocked in");
                    break;
                case 1:
                    OthersClockedInTitle = L("1 employee clocked in");
                    break;
                default:
                    OthersClockedInTitle = L("{0} employees clocked in", employeeCount);
                    break;
            }

            // The subtitle, and with it the button to the list, shows only when someone is in.
            OthersClockedInSubtitle = employeeCount > 0
                ? L("at {0} for {1}", Count(locationCount, "no locations", "1 location", "{0} locations"),
                    Count(costCodeCount, "no cost codes", "1 cost code", "{0} cost codes"))
                : string.Empty;
        }

        /// <summary>
        /// The meal policy settings the host sends; ending a break returns to the job held before
        /// it.
        /// </summary>
        public void SetMealBreakInfo(MealBreakInfo mealBreakInfo)
        {
            _mealBreakInfo = mealBreakInfo;
        }

        /// <summary>
        /// Picks one of three localized forms: for example, 0 gives L("no locations"), 1 gives L("1
        /// location"), and 4 gives "{0} locations" formatted with 4.
        /// </summary>
        private string Count(int count, string none, string one, string many)
        {
            return count == 0 ? L(none) : count == 1 ? L(one) : L(many, count);
        }

        /// <summary>
        /// Both ClockedIn and OnMealBreak count as on the clock; every other state counts as off.
        /// </summary>
        private bool IsOnTheClock => ClockState == ClockState.ClockedIn || ClockState == ClockState.OnMealBreak;

        /// <summary>
        /// Go is always available (clocking in again moves to another job); Stop only on the
        /// clock, with the override in its place while clocked out; the meal break button starts
        /// a break while clocked in and ends it while on one.
        /// </summary>
        private void ApplyClockState()
        {
            IsClockedInStateVisible = _isStateKnown;
            ClockedInStateText = ClockState switch
            {
                ClockState.ClockedIn => L("In"),
                ClockState.OnMealBreak => L("Break"),
                _ => L("Out"),
            };
            // All three conditions are needed: the employee is on the clock, has the permission to
            // see elapsed time, and the preference does not turn it off.
            IsElapsedTimeVisible = IsOnTheClock && _userPermissionService.CanViewElapsedTime && !_appPrefsService.IsElapsedTimeDisabled;
            IsGoEnabled = true;
            IsStopEnabled = IsOnTheClock;
            IsStopOverrideVisible = !IsOnTheClock;
            IsMealBreakButtonEnabled = IsOnTheClock;
            MealBreakButtonText = ClockState == ClockState.OnMealBreak ? L("End Meal Break") : L("Meal Break");
        }

        private void UpdateDefaults()
        {
            // A default line appears only when it is enabled and its name is not empty. For
            // example, an enabled location named Yard gives "Default Location: Yard", with the
            // label localized.
            DefaultLocationText = _appPrefsService.DefaultLocationEnabled && !string.IsNullOrEmpty(_appPrefsService.DefaultLocationName)
                ? $"{L("Default Location")}: {_appPrefsService.DefaultLocationName}"
                : string.Empty;
            DefaultCostCodeText = _appPrefsService.DefaultCostCodeEnabled && !string.IsNullOrEmpty(_appPrefsService.DefaultCostCodeName)
                ? $"{L("Default Cost Code")}: {_appPrefsService.DefaultCostCodeName}"
                : string.Empty;
            IsDefaultSet = DefaultLocationText.Length > 0 || DefaultCostCodeText.Length > 0;
        }

        /// <summary>Refreshes everything that follows the clock.</summary>
        private void Tick()
        {
            // Every text in one tick is built from this single reading of the time and from the
            // employee's culture.
            var now = _dateTimeService.Now;
            var culture = _localizationService.GetCultureForUser();
            CurrentTimeText = now.ToString("t", culture);
            // The "dddd, MMMM d" pattern gives the full weekday name, the full month name and the
            // day of the month, with no year.
            CurrentDateText = now.ToString("dddd, MMMM d", culture);

            // Off the clock both texts are cleared. On it, the elapsed time is now minus
            // _startTime; for example, a start at 8:00 read at 10:30 gives FormatDuration a span
            // of 2 hours 30 minutes.
            if (IsOnTheClock)
            {
                StartTimeText = _localizationService.PreciseTimeWithDate(_startTime);
                ElapsedTimeText = TimeClockUtils.FormatDuration(now - _startTime);
            }
            else
            {
                StartTimeText = string.Empty;
                ElapsedTimeText = string.Empty;
            }

            if (_lastSyncDate != default)
            {
                LastSyncDateText = L("Updated {0}", _localizationService.PreciseTimeWithDate(_lastSyncDate));
            }

            // An Accurate status maps to a solid icon, a device that is off or unauthorized maps
            // to a disabled icon, and any other status maps to an empty icon.
            PositionIcon = _positionService.Status switch
            {
                PositionServiceStatus.Accurate => PositionIcon.Solid,
                PositionServiceStatus.DeviceOff or PositionServiceStatus.Unauthorized => PositionIcon.Disabled,
                _ => PositionIcon.Empty,
            };
        }

        /// <summary>Opens the host's clock-in screen for the signed-in employee.</summary>
        private void ClockIn()
        {
            _analyticsService.Tap(AnalyticsService.Feature.TimeClock, AnalyticsService.Property.GoButton);
            // Passes the TimeClock feature name to the clock-in screen as clockInAnalyticsFeature.
            _navigationService.Present(Id, Screen.ClockIn, Extras.Create("clockInAnalyticsFeature", AnalyticsService.Feature.TimeClock.StringValueOf()));
        }

        private void ClockOut()
        {
            _analyticsService.Tap(AnalyticsService.Feature.TimeClock, AnalyticsService.Property.StopButton);
            // Stop opens the ClockOut screen with no extras.
            _navigationService.Present(Id, Screen.ClockOut, Extras.Empty);
        }

        /// <summary>
        /// Clocks out although this screen shows the employee as clocked out, for when the shown
        /// state is behind the server's.
        /// </summary>
        private void ClockOutOverride()
        {
            _analyticsService.Tap(AnalyticsService.Feature.TimeClock, AnalyticsService.Property.OverrideButton);
            // The override opens the same ClockOut screen as Stop, with isOverride set to true.
            _navigationService.Present(Id, Screen.ClockOut, Extras.Create("isOverride", true));
        }

        private void MealBreak()
        {
            _analyticsService.Tap(AnalyticsService.Feature.TimeClock, AnalyticsService.Property.MealBreakButton);
            var extras = new Extras();
            // In this method the guids go to the host as upper-case strings.
            extras.Put("employeeGuid", _appPrefsService.EmployeeGuid.ToString().ToUpper());
            extras.Put("employeeName", _appPrefsService.EmployeeName);
            extras.Put("mealBreakAnalyticsFeature", AnalyticsService.Feature.TimeClock.StringValueOf());
            // On a break the request ends the break and passes the job held before it when that is
            // known; otherwise it starts a break.
            if (ClockState == ClockState.OnMealBreak)
            {
                extras.Put("isEndingMealBreak", "");
                if (_mealBreakInfo != null)
                {
                    extras.Put("jobsiteGuid", _mealBreakInfo.PriorLocationGuid.ToString().ToUpper());
                    extras.Put("activityGuid", _mealBreakInfo.PriorCostCodeGuid.ToString().ToUpper());
                    // A null prior equipment list is sent as an empty list.
                    extras.Put("equipmentGuids", _mealBreakInfo.PriorEquipmentGuids ?? new List<Guid>());
                }
            }
            else
            {
                // Starting a meal break means clocking into the fixed meal-break cost code.
                extras.Put("activityGuid", Constants.MealBreakCostCodeGuid.ToString().ToUpper());
                // The break starts at the location of the latest accepted clock event.
                extras.Put("jobsiteGuid", _locationId.ToString().ToUpper());
            }
            _navigationService.Present(Id, Screen.MealBreak, extras);
        }

        private void Sync()
        {
            _analyticsService.Tap(AnalyticsService.Feature.TimeClock, AnalyticsService.Property.SyncButton);
            // The host does the sync itself; this method only sends a command notification with
            // the action sync and this view model's Id.
            _notificationService.Notify("command",
                new Dictionary<string, string>
                {
                    { "action", "sync" },
                    { "viewModelId", Id.ToString() }
                });
        }

        private void ShowClockedInListScreen()
        {
            _analyticsService.Tap(AnalyticsService.Feature.TimeClock, AnalyticsService.Property.OthersClockedInButton);
            var extras = new Extras();
            // The jobsite extra is added only when a location is known, and its value is the Guid
            // itself rather than a string.
            if (_locationId != Guid.Empty)
            {
                extras.Put("jobsiteGuid", _locationId);
            }
            _navigationService.Present(Id, Screen.ClockedInList, extras);
        }

        private void ShowCurrentPositionScreen()
        {
            _analyticsService.Tap(AnalyticsService.Feature.TimeClock, AnalyticsService.Property.PositionButton);
            _navigationService.Present(Id, Screen.CurrentPosition, Extras.Empty);
        }

        /// <summary>
        /// The details of the current shift open and close on a tap while on the clock; a tap
        /// during the fragment's animation is ignored.
        /// </summary>
        private void ToggleTimeDetails()
        {
            if (!IsOnTheClock)
            {
                return;
            }
            // Only the settled states move on: Hidden asks to show and Shown asks to hide. During
            // StartShowing or StartHiding nothing changes until the fragment reports the end
            // state.
            if (ClockedInDetailState == ClockedInDetailState.Hidden)
            {
                ClockedInDetailState = ClockedInDetailState.StartShowing;
            }
            else if (ClockedInDetailState == ClockedInDetailState.Shown)
            {
                ClockedInDetailState = ClockedInDetailState.StartHiding;
            }
        }
    }
}
