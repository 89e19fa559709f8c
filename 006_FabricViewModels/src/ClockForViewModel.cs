/*
 * Backs a screen for clocking another employee, or a whole crew, in or out, with a location, cost
 * code, optional equipment, and a date and time no more than 14 days back. The constructor reloads
 * earlier choices from the persistent cache and checks each one against the data service before
 * showing it. Each choice is changed by opening a chooser screen through the navigation service.
 * The result comes back through ScreenDismissed, which routes it to a handler that updates the
 * private selection fields, refreshes the matching label and writes the ids back to the cache.
 * Clock, meal-break and clocked-in-list actions then pack those fields into extras for confirm
 * screens.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.Extensions;
using Fabric.ViewModels.Utils;
using static Fabric.ViewModels.Utils.Constants;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Fabric.ViewModels
{
	/// <summary>
	/// Label texts and enabled flags are bindable properties built with the ReactiveUI
	/// RaiseAndSetIfChanged pattern, which raises a change notification only when the value
	/// actually differs. The selection state behind them lives in the private members declared
	/// after the commands.
	/// </summary>
	public class ClockForViewModel : BaseViewModel
    {
		/// <summary>
		/// Cache keys for the last selection. They are read once in the constructor, and each
		/// chooser handler writes back the ids it changed, so the screen reopens with the same
		/// picks.
		/// </summary>
		private const string EmployeeIdKey = "ClockForViewModel.EmployeeIdKey";
		private const string EmployeeIdsKey = "ClockForViewModel.EmployeeIdsKey";
		private const string CrewIdKey = "ClockForViewModel.CrewIdKey";
		private const string CostCodeIdKey = "ClockForViewModel.CostCodeIdKey";
		private const string LocationIdKey = "ClockForViewModel.LocationIdKey";
		private const string EquipmentIdsKey = "ClockForViewModel.EquipmentIdsKey";

		private bool _isEmployeeCrewLabelEnabled;
		public bool IsEmployeeCrewLabelEnabled
		{
			get
			{
				return _isEmployeeCrewLabelEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isEmployeeCrewLabelEnabled, value);
			}
		}

		private string _employeeCrewLabelText;
		public string EmployeeCrewLabelText
		{
			get
			{
				return _employeeCrewLabelText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _employeeCrewLabelText, value);
			}
		}

		private bool _isCostCodeLabelEnabled;
		public bool IsCostCodeLabelEnabled
		{
			get
			{
				return _isCostCodeLabelEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isCostCodeLabelEnabled, value);
			}
		}

		private string _costCodeLabelText;
		public string CostCodeLabelText
		{
			get
			{
				return _costCodeLabelText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _costCodeLabelText, value);
			}
		}

		private bool _isLocationLabelEnabled;
		public bool IsLocationLabelEnabled
		{
			get
			{
				return _isLocationLabelEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isLocationLabelEnabled, value);
			}
		}

		private string _locationLabelText;
		public string LocationLabelText
		{
			get
			{
				return _locationLabelText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _locationLabelText, value);
			}
		}

		private bool _isEquipmentLabelEnabled;
		public bool IsEquipmentLabelEnabled
		{
			get
			{
				return _isEquipmentLabelEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isEquipmentLabelEnabled, value);
			}
		}

		private bool _isEquipmentLabelVisible;
		public bool IsEquipmentLabelVisible
		{
			get
			{
				return _isEquipmentLabelVisible;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isEquipmentLabelVisible, value);
			}
		}

		private string _equipmentLabelText;
		public string EquipmentLabelText
		{
			get
			{
				return _equipmentLabelText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _equipmentLabelText, value);
			}
        }

		/// <summary>
		/// Serves as the can-execute check of ClockInCommand, just as IsStopButtonEnabled does for
		/// ClockOutCommand. DetermineSelectedLocation turns both off when there are no locations at
		/// all, and none of the methods here turn them back on.
		/// </summary>
		private bool _isGoButtonEnabled;
		public bool IsGoButtonEnabled
		{
			get
			{
				return _isGoButtonEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isGoButtonEnabled, value);
			}
		}

		private bool _isStopButtonEnabled;
		public bool IsStopButtonEnabled
		{
			get
			{
				return _isStopButtonEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isStopButtonEnabled, value);
			}
		}

		private string _dateLabelText;
		public string DateLabelText
		{
			get
			{
				return _dateLabelText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _dateLabelText, value);
			}
		}

		private bool _isDateTimeLabelEnabled;
		public bool IsDateTimeLabelEnabled
		{
			get
			{
				return _isDateTimeLabelEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isDateTimeLabelEnabled, value);
			}
		}

		private string _TimeLabelText;
		public string TimeLabelText
		{
			get
			{
				return _TimeLabelText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _TimeLabelText, value);
			}
		}

        /// <summary>
        /// Derived from _chosenDate on each read and never raised as a change. It only gates time
        /// limits in DateChooserDismissed and ChooseTime.
        /// </summary>
        public bool IsTodaySelected
        {
            get
            {
                return _chosenDate.Date == DateTime.Today.Date;
            }
        }

        /// <summary>
        /// True when the chosen day is exactly 14 days before today, the earliest day ChooseDate
        /// allows. On that day the time may not be earlier than the current time of day.
        /// </summary>
        public bool IsMinimumDateSelected
        {
            get
            {
                return _chosenDate.Date == DateTime.Today.Date.AddDays(-14);
            }
        }

		private bool _isMealBreakButtonVisible;
		public bool IsMealBreakButtonVisible
		{
			get
			{
				return _isMealBreakButtonVisible;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isMealBreakButtonVisible, value);
			}
		}

		private bool _isMealBreakButtonEnabled;
		public bool IsMealBreakButtonEnabled
		{
			get
			{
				return _isMealBreakButtonEnabled;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isMealBreakButtonEnabled, value);
			}
		}

		private string _mealBreakButtonText;
		public string MealBreakButtonText
		{
			get
			{
				return _mealBreakButtonText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _mealBreakButtonText, value);
			}
		}

		private string _goButtonText;
		public string GoButtonText
		{
			get
			{
				return _goButtonText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _goButtonText, value);
			}
		}

		private string _stopButtonText;
		public string StopButtonText
		{
			get
			{
				return _stopButtonText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _stopButtonText, value);
			}
		}

		private string _othersClockedInTitle;
		public string OthersClockedInTitle
		{
			get
			{
				return _othersClockedInTitle;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _othersClockedInTitle, value);
			}
		}

		private string _othersClockedInSubtitle;
		public string OthersClockedInSubtitle
		{
			get
			{
				return _othersClockedInSubtitle;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _othersClockedInSubtitle, value);
			}
		}

		/// <summary>
		/// Set from the CanReadWhosHere permission in the constructor. IsOthersBarButtonVisible,
		/// below, depends instead on the counts passed to SetClockedInStateForOthers.
		/// </summary>
		private bool _isOthersBarVisible;
		public bool IsOthersBarVisible
		{
			get
			{
				return _isOthersBarVisible;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isOthersBarVisible, value);
			}
		}

		private bool _isOthersBarButtonVisible;
		public bool IsOthersBarButtonVisible
		{
			get
			{
				return _isOthersBarButtonVisible;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _isOthersBarButtonVisible, value);
			}
		}

		private string _lastSyncDateText;
		public string LastSyncDateText
		{
			get
			{
				return _lastSyncDateText;
			}
			set
			{
				this.RaiseAndSetIfChanged(ref _lastSyncDateText, value);
			}
		}

        public RelayCommand ChooseEmployeeCommand { get; }
        public RelayCommand ChooseCostCodeCommand { get; }
        public RelayCommand ChooseLocationCommand { get; }
        public RelayCommand ChooseEquipmentCommand { get; }
        public RelayCommand ChooseDateCommand { get; }
        public RelayCommand ChooseTimeCommand { get; }
        public RelayCommand ClockInCommand { get; }
        public RelayCommand ClockOutCommand { get; }
        public RelayCommand MealBreakCommand { get; }
        public RelayCommand ShowClockedInListScreenCommand { get; }

        private readonly IAppPrefsService _appPrefsService;
        private readonly INativeDataService _nativeDataService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IUserPermissionService _userPermissionService;
        private readonly IAnalyticsService _analyticsService;

        /// <summary>
        /// The employee and crew selections can both be set after a restore from cache. Once a
        /// chooser returns, a crew pick clears the employee, and a single-employee pick clears the
        /// crew and its member ids. Guid.Empty means nothing is chosen, and FieldsOkay and the
        /// meal-break logic both test for it.
        /// </summary>
        private Guid _employeeId { get; set; }
        private List<Guid> _employeeIdsInCrew { get; set; }
        private string _employeeName { get; set; }
        private Guid _crewId { get; set; }
        private string _crewName { get; set; }
        private Guid _costCodeId { get; set; }
        private string _costCodeName { get; set; }
        private Guid _locationId { get; set; }
        private string _locationName { get; set; }
        private List<Guid> _equipmentIds { get; set; }
        private List<string> _equipmentNames { get; set; }
        /// <summary>
        /// Only the date part of _chosenDate and the time-of-day part of _chosenTime are used. They
        /// are combined as _chosenDate.Add(_chosenTime.TimeOfDay) whenever a moment is sent to
        /// another screen.
        /// </summary>
        private DateTime _chosenDate { get; set; }
        private DateTime _chosenTime { get; set; }
        /// <summary>
        /// While false, DetermineDateTime overwrites the matching value with the current clock, so
        /// the labels follow real time. They turn true only when a chooser returns a value.
        /// </summary>
        private bool _manualDate { get; set; }
        private bool _manualTime { get; set; }
        /// <summary>
        /// Filled in InitialUpdate, not in the constructor, so SetMealBreakButtonVisibility hides
        /// the button until that call has run.
        /// </summary>
        private bool _hasAtLeastOneEmployeeInViewsetInMealBreakPolicy { get; set; }
        /// <summary>
        /// Set from outside through SetSyncState. It is only formatted by the two-second timer in
        /// Bind.
        /// </summary>
        private DateTime _lastSyncDate;

		/// <summary>
		/// The order of steps matters here. Commands must exist before binding. The cached cost
		/// code is validated against the cached location before the location itself is checked. Go
		/// and Stop are enabled first so that DetermineSelectedLocation can turn them off when no
		/// locations exist.
		/// </summary>
		public ClockForViewModel(
			ILocalizationService localizationService,
			IAppPrefsService appPrefsService,
			INativeDataService nativeDataService,
			IDeviceInfoService deviceInfoService,
			IAnalyticsService analyticsService,
			IUserPermissionService userPermissionService,
			ISessionService sessionService)
			: base(localizationService, sessionService)
        {
            _appPrefsService = appPrefsService;
            _nativeDataService = nativeDataService;
            _deviceInfoService = deviceInfoService;
            _userPermissionService = userPermissionService;
            _analyticsService = analyticsService;

            //Initialize Data
            _employeeCrewLabelText = String.Empty;
            _costCodeLabelText = String.Empty;
            _locationLabelText = String.Empty;
			_equipmentLabelText = String.Empty;
            _dateLabelText = String.Empty;
            _TimeLabelText = String.Empty;
            _employeeName = String.Empty;
            _crewName = String.Empty;
            _costCodeName = String.Empty;
            _locationName = String.Empty;
            _equipmentNames = new List<string>();
            _equipmentIds = new List<Guid>();
            _mealBreakButtonText = String.Empty;
            // Go and Stop texts come from L. Every other label starts empty and is filled by the
            // Determine methods below.
            _goButtonText = L("Go");
            _stopButtonText = L("Stop");
            _othersClockedInTitle = String.Empty;
            _othersClockedInSubtitle = String.Empty;
            _employeeIdsInCrew = new List<Guid>();
            _lastSyncDateText = String.Empty;

			//Bind Commands
			ChooseEmployeeCommand = new RelayCommand(() => ChooseEmployee());
			ChooseCostCodeCommand = new RelayCommand(() => ChooseCostCode());
			ChooseLocationCommand = new RelayCommand(() => ChooseLocation());
			ChooseEquipmentCommand = new RelayCommand(() => ChooseEquipment());
			ChooseDateCommand = new RelayCommand(() => ChooseDate());
			ChooseTimeCommand = new RelayCommand(() => ChooseTime());
			// Clock in and clock out share ClockEvent. The flag decides whether FieldsOkay also
			// demands a location and a cost code.
			ClockInCommand = new RelayCommand(() => { ClockEvent(true); }, () => IsGoButtonEnabled);
			ClockOutCommand = new RelayCommand(() => { ClockEvent(false); }, () => IsStopButtonEnabled);
			MealBreakCommand = new RelayCommand(() => MealBreakEvent());
			// Passes the ClockedInViewTap analytics property so the tap is recorded under the
			// ClockFor feature.
			ShowClockedInListScreenCommand = new RelayCommand(() => ShowClockedInListScreen(AnalyticsService.Property.ClockedInViewTap));

			//Handle Initial Data
			var previousEmployeeId = _persistentCache.GetGuid(EmployeeIdKey);
            // Each cached value may come back null when nothing has been stored. The Determine
            // methods treat null as "keep the empty default".
            var previousCrewId = _persistentCache.GetGuid(CrewIdKey);
			var previousCostCodeId = _persistentCache.GetGuid(CostCodeIdKey);
            var previousLocationId = _persistentCache.GetGuid(LocationIdKey);
            var previousEquipmentIds = _persistentCache.GetGuids(EquipmentIdsKey);
            var previousEmployeeIds = _persistentCache.GetGuids(EmployeeIdsKey);

            // The meal-break button starts disabled. SetMealBreakButtonStatus enables it only once
            // a matching clocked-in record is found.
            IsEmployeeCrewLabelEnabled = true;
            IsCostCodeLabelEnabled = true;
            IsGoButtonEnabled = true;
            IsStopButtonEnabled = true;
            IsMealBreakButtonEnabled = false;
            IsOthersBarVisible = _userPermissionService.CanReadWhosHere;
            MealBreakButtonText = L("Meal Break");

			// The employee list is passed with the crew id because a cached crew is restored
			// together with its member ids, not looked up again.
			DetermineSelectedEmployeeCrew(previousEmployeeId, previousCrewId, previousEmployeeIds);
			// Uses the cached location id, not the validated one, because
			// DetermineSelectedLocation runs only after this call.
			DetermineSelectedCostCode(previousCostCodeId, previousLocationId);
            DetermineSelectedLocation(previousLocationId);
            DetermineSelectedEquipment(previousEquipmentIds);
            // Shows the zero state ("No employees clocked in", empty subtitle, bar button hidden)
            // until real counts arrive.
            SetClockedInStateForOthers(0, 0, 0, 0);
            // Fills the date and time labels with the current day and time, since neither has been
            // set manually yet.
            DetermineDateTime();
        }

        /// <summary>
        /// Loads the meal-policy flag and then applies visibility before status, because
        /// SetMealBreakButtonStatus returns at once while the button is hidden.
        /// </summary>
        public override void InitialUpdate()
        {
            base.InitialUpdate();
            // Only users with this permission may pick a date and time. For others the date/time
            // label stays at its default, disabled state.
            if (_userPermissionService.CanClockForOthersAtAnyTime)
            {
                IsDateTimeLabelEnabled = true;
            }
            _hasAtLeastOneEmployeeInViewsetInMealBreakPolicy = _nativeDataService.HasAtLeastOneEmployeeInViewsetInMealBreakPolicy();
            SetMealBreakButtonVisibility();
            SetMealBreakButtonStatus();
        }
        
        /// <summary>
        /// The timer fires at once and then every two seconds on the main thread. Each tick moves
        /// unchanged date/time labels forward with the clock and reformats the last-sync text from
        /// _lastSyncDate.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            O(Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(2)).ObserveOn(RxApp.MainThreadScheduler).Subscribe(t =>
            { 
                DetermineDateTime();
                LastSyncDateText = L("Updated {0}", _localizationService.PreciseTimeWithDate(_lastSyncDate));
            }));
        }

		/// <summary>
		/// Each chooser's result string is wrapped in Extras and sent to that chooser's handler.
		/// Screens not listed here, such as the confirm screens, cause no update in this class.
		/// </summary>
		public override void ScreenDismissed(Screen screen, string extras)
		{
			base.ScreenDismissed(screen, extras);

			switch (screen)
			{
				case Screen.EmployeeCrewChooser:
					EmployeeCrewChooserDismissed(new Extras(extras));
					break;
				case Screen.CostCodeChooser:
					CostCodeChooserDismissed(new Extras(extras));
					break;
				case Screen.LocationChooser:
					LocationChooserDismissed(new Extras(extras));
					break;
				case Screen.EquipmentChooser:
					EquipmentChooserDismissed(new Extras(extras));
					break;
				case Screen.DateChooser:
					DateChooserDismissed(new Extras(extras));
					break;
				case Screen.TimeChooser:
					TimeChooserDismissed(new Extras(extras));
					break;
			}
		}

		/// <summary>
		/// Builds the "others" bar text from the counts. Example: counts 3, 1, 2, 0 give "3
		/// employees clocked in" and "at 1 location for 2 cost codes". Counts 0, 0, 0, 2 give "2
		/// employees on meal break", an empty subtitle and a visible bar button.
		/// </summary>
		public void SetClockedInStateForOthers(int employeeCount, int locationCount, int costCodeCount, int mealBreakCount)
		{
			OthersClockedInTitle = GenerateOthersTitleText(employeeCount, mealBreakCount);

			// With no one clocked in, the subtitle is blanked rather than built, so meal-break
			// counts then show only in the title.
			if (employeeCount > 0)
			{
				OthersClockedInSubtitle = GenerateOthersSubtitleText(locationCount, costCodeCount, mealBreakCount);
			}
			else
			{
				OthersClockedInSubtitle = string.Empty;
			}

			IsOthersBarButtonVisible = employeeCount > 0 || mealBreakCount > 0;
			// Refreshes meal-break status, since new counts may mean the selected employee or crew
			// has just clocked in or started a break.
			SetMealBreakButtonStatus();
		}

		public void SetSyncState(DateTime lastSyncDate)
		{
			_lastSyncDate = lastSyncDate;
		}

        /// <summary>
        /// When nobody is clocked in but some are on meal break, the title reports the break count.
        /// Otherwise it reports the clocked-in count, with separate texts for 0, 1 and many.
        /// </summary>
        private string GenerateOthersTitleText(int employeeCount, int mealBreakCount)
		{
			string title;

			if (employeeCount == 0 && mealBreakCount > 0)
			{
				if (mealBreakCount == 1)
					title = L("1 employee on meal break");
				else
                    title = L("{0} employees on meal break", mealBreakCount);
			}
			else 
			{
                switch (employeeCount)
                {
                    case 0:
                        title = L("No employees clocked in");
                        break;
                    case 1:
                        title = L("1 employee clocked in");
                        break;
                    default:
                        title = L("{0} employees clocked in", employeeCount);
                        break;
                }
			}

			return title;
        }

        /// <summary>
        /// A nonzero meal-break count replaces the location and cost code summary entirely. When
        /// both of those counts are zero, null is returned.
        /// </summary>
        private string GenerateOthersSubtitleText(int locationCount, int costCodeCount, int mealBreakCount)
		{
            string locationCountText;
            string costCodeCountText;
            string subtitle;

            if (mealBreakCount > 0)
            {
                if (mealBreakCount == 1)
                    subtitle = L("1 employee on meal break");
                else
                    subtitle = L("{0} employees on meal break", mealBreakCount);
                return subtitle;
            }

            if (locationCount == 0 && costCodeCount == 0)
			{
				return null;
			}

            switch (locationCount)
            {
                case 0:
                    locationCountText = L("no locations");
                    break;
                case 1:
                    locationCountText = L("1 location");
                    break;
                default:
					locationCountText = L("{0} locations", locationCount);
                    break;
            }

            switch (costCodeCount)
            { 
                case 0:
                    costCodeCountText = L("no cost codes");
                    break;
                case 1:
                    costCodeCountText = L("1 cost code");
                    break;
                default:
					costCodeCountText = L("{0} cost codes", costCodeCount);
                    break;
            }

            // Joins the two phrases. For example, 2 and 0 give "at 2 locations for no cost codes".
            return L("at {0} for {1}", locationCountText, costCodeCountText);
        }

        /// <summary>
        /// Called by the constructor, by the timer and by both date/time handlers. Only values not
        /// chosen manually are reset to now. The date uses an abbreviated month, day and four-digit
        /// year, and the time uses the culture's short time pattern.
        /// </summary>
        private void DetermineDateTime()
        {
            if (!_manualDate) _chosenDate = DateTime.Today;
            if (!_manualTime) _chosenTime = DateTime.Now;
            DateLabelText = _chosenDate.ToString("MMM d, yyyy");
            TimeLabelText = _chosenTime.ToString("t");
        }

        /// <summary>
        /// Hides the equipment label when the app preference is off. Otherwise it shows "None" when
        /// there is no equipment, or restores the cached ids only if every id still resolves to a
        /// name.
        /// </summary>
        private void DetermineSelectedEquipment(IEnumerable<Guid> equipmentIds)
        {
            if (!_appPrefsService.UseEquipment)
            {
                IsEquipmentLabelVisible = false;
                return;
            }

            IsEquipmentLabelVisible = true;

            // A null count is handled the same way as zero.
            var equipmentCount = _nativeDataService.FetchEquipmentCount();
            if (equipmentCount == null || equipmentCount < 1)
            {
                IsEquipmentLabelVisible = true;
                IsEquipmentLabelEnabled = false;
                EquipmentLabelText = L("None");
                return;
            }

            IsEquipmentLabelVisible = true;
            IsEquipmentLabelEnabled = true;

            if(equipmentIds != null && equipmentIds.Any())
            {
                var tempEquipmentNames = new List<string>();
                foreach (var equipmentId in equipmentIds)
                {
                    var equipment = _nativeDataService.FetchEquipment(equipmentId)?.Name;
                    if(equipment != null)
                    {
                        tempEquipmentNames.Add(equipment);
                    }
                }
                // The restore is all or nothing. For example, with three cached ids and only two
                // found, the empty defaults stay and the label reads "Choose equipment".
                if(tempEquipmentNames.Count() == equipmentIds.Count())
                {
                    _equipmentIds = equipmentIds.ToList();
                    _equipmentNames = tempEquipmentNames.ToList();
                }
            }

            EquipmentLabelText = _equipmentNames.Any() ? string.Join(", ", _equipmentNames) : L("Choose equipment");
        }

        /// <summary>
        /// A cached location is kept only if the data service still returns it. The name is
        /// formatted from its name and number according to app preferences.
        /// </summary>
        private void DetermineSelectedLocation(Guid? locationId)
        {
            var locationCount = _nativeDataService.FetchLocationCount();
            // With no locations at all, clocking cannot be completed, so both Go and Stop are
            // disabled and the label reads "None".
            if (locationCount == 0)
            {
                IsLocationLabelEnabled = false;
                IsGoButtonEnabled = false;
                IsStopButtonEnabled = false;
				LocationLabelText = L("None");
                return;
            }

            IsLocationLabelEnabled = true;

            if (locationId != null && locationId.HasValue)
            {
                var location = _nativeDataService.FetchLocation(locationId.Value);
                if (location != null)
                {
                    _locationId = locationId.Value;
                    _locationName = StringFormatting.FormatLocationName(location.Name, location.Number, _appPrefsService);
                }
            }
            LocationLabelText = !String.IsNullOrEmpty(_locationName) ? _locationName : L("Choose location");
        }

        /// <summary>
        /// When a location is known, the cached cost code must also be in that location's viewset.
        /// A cost code that is missing or fails that check is cleared to Guid.Empty. A null cost
        /// code id leaves the current selection untouched and only refreshes the label.
        /// </summary>
        private void DetermineSelectedCostCode(Guid? costCodeId, Guid? locationId)
        {
			var passesValidation = true;

			if (costCodeId != null && costCodeId.HasValue)
			{
				var costCode = _nativeDataService.FetchCostCode(costCodeId.Value);

				if (costCode != null && locationId != null)
				{
					passesValidation = _nativeDataService.LocationViewsetIncludesCostCode(locationId.Value, costCodeId.Value);
				}

				if (costCode != null && passesValidation)
				{
					_costCodeId = costCodeId.Value;
					_costCodeName = StringFormatting.FormatCostCodeName(costCode.Description, costCode.Number, _appPrefsService);
				}
				else 
				{
					_costCodeId = Guid.Empty;
					_costCodeName = string.Empty;
				}
			}

			CostCodeLabelText = !String.IsNullOrEmpty(_costCodeName) ? _costCodeName : L("Choose cost code");
		}

        /// <summary>
        /// A crew is accepted only if its name is found in the viewset, and its member list is
        /// taken from the cache as given. An employee is accepted only if present in
        /// FetchEmployeesInViewset. Both may end up set, and the label then shows the crew.
        /// </summary>
        private void DetermineSelectedEmployeeCrew(Guid? employeeId, Guid? crewId, IEnumerable<Guid> employeeIds)
        {
            if(crewId != null && crewId.HasValue && employeeIds != null)
            {
                var crewName = _nativeDataService.GetCrewNameInViewset(crewId.Value);
                if (!string.IsNullOrEmpty(crewName))
                {
                    _crewId = crewId.Value;
                    _crewName = crewName;
                    _employeeIdsInCrew = employeeIds.ToList();
                }
            }
            if (employeeId != null && employeeId.HasValue)
            {
                var employee = _nativeDataService.FetchEmployeesInViewset().FirstOrDefault(x => x.EmployeeId == employeeId);
                if (employee != null)
                {
                    _employeeId = employeeId.Value;
                    _employeeName = employee.FormatName(_appPrefsService);
                }
            }

            UpdateEmployeeCrewLabel();
        }

		/// <summary>
		/// A time returned by the chooser becomes manual and is stored with Unspecified kind. A
		/// missing time is logged and falls back to following the clock.
		/// </summary>
		private void TimeChooserDismissed(Extras extras)
		{
			if (extras.HasExtra(ExtraKeys.selectedDate) && extras.HasExtra(ExtraKeys.selectedDate))
			{
				_manualTime = true;
				_chosenTime = DateTime.SpecifyKind(extras.GetDateTime(ExtraKeys.selectedDate), DateTimeKind.Unspecified);
			}
			else
			{
                LogHost.Default.Error("CFVM:TimeChooserDismissed:Missing:selectedDate");
				_manualTime = false;
				_chosenTime = DateTime.Now;
			}

			// The chooser signals an out-of-range pick through these extras. Only one warning is
			// shown, and the future warning takes priority.
			if (extras.HasExtra(ExtraKeys.ShowFutureTimeWarning))
			{
				_navigationService.ShowSnackbar(L("Cannot clock in or out in the future"));
			}
			else if (extras.HasExtra(ExtraKeys.ShowPastTimeWarning))
			{
				_navigationService.ShowSnackbar(L("Cannot clock in or out more than 2 weeks in the past"));
			}

			DetermineDateTime();
		}

		/// <summary>
		/// After a date is picked, a manual time that would fall outside the allowed window is
		/// reset to now. For example, if it is 10:00 and 15:00 was chosen earlier, picking today
		/// resets the time. On the earliest allowed day, a time before 10:00 is reset.
		/// </summary>
		private void DateChooserDismissed(Extras extras)
		{
			if (extras.HasExtra(ExtraKeys.selectedDate) && extras.HasExtra(ExtraKeys.selectedDate))
			{
				_manualDate = true;
                _chosenDate = DateTime.SpecifyKind(extras.GetDateTime(ExtraKeys.selectedDate), DateTimeKind.Unspecified);

                if ((IsTodaySelected && _chosenTime.TimeOfDay > DateTime.Now.TimeOfDay) 
                    || (IsMinimumDateSelected && _chosenTime.TimeOfDay < DateTime.Now.TimeOfDay))
                {
                    _manualTime = false;
                    _chosenTime = DateTime.Now;
                }
			}
			else
			{
                LogHost.Default.Error("CFVM:DateChooserDismissed:Missing:selectedDate");
				_manualDate = false;
				// This fallback stores Now with its time part, but only the date part is used
				// later.
				_chosenDate = DateTime.Now;
			}
			DetermineDateTime();
		}

		/// <summary>
		/// Ids and names are taken as two parallel lists from the chooser. If either is missing,
		/// the selection is cleared. Only the ids are cached, and DetermineSelectedEquipment looks
		/// up the names again on the next start.
		/// </summary>
		private void EquipmentChooserDismissed(Extras extras)
		{
			if (extras.HasExtra("equipmentGuids") && extras.HasExtra("equipmentNames"))
			{
				_equipmentIds = extras.GetGuidList("equipmentGuids").ToList();
				_equipmentNames = extras.GetStringList("equipmentNames").ToList();
			}
			else
			{
                LogHost.Default.Error("CFVM:EquipmentChooserDismissed:Missing:ChooserEquipmentIdKey");
				_equipmentIds = new List<Guid>();
                _equipmentNames = new List<string>();
			}
            EquipmentLabelText = _equipmentNames.Any() ? string.Join(", ", _equipmentNames) : L("Choose equipment");
            _persistentCache.Put(EquipmentIdsKey, _equipmentIds);
		}

		/// <summary>
		/// A crew result replaces any single employee. On iOS, the member count is added to the
		/// crew name, so a crew of four shows as "Name (4)". A result without a crew id but with
		/// employee lists selects the first employee only. The final state is then cached.
		/// </summary>
		private void EmployeeCrewChooserDismissed(Extras extras)
		{
			if (extras.HasExtra("crewId") && extras.HasExtra("crewName") && extras.HasExtra("employeeIds"))
			{
				_crewId = extras.GetGuid("crewId");
				_crewName = extras.GetString("crewName");
				_employeeIdsInCrew = extras.GetGuidList("employeeIds").ToList();

				//At the moment the crew name does not contain the number of employees in the crew
				//So I will add it here to the string
				if (_deviceInfoService.Platform == DevicePlatform.iOS && !string.IsNullOrEmpty(_crewName) && _employeeIdsInCrew.Any())
				{
					// The count appears only in the label and in extras sent by ClockEvent and
					// MealBreakEvent. It is never written to the cache.
					_crewName += $" ({_employeeIdsInCrew.Count})";
				}

				_employeeId = Guid.Empty;
				_employeeName = string.Empty;
			}
			else
			{
				_crewId = Guid.Empty;
				_crewName = string.Empty;
				_employeeIdsInCrew = new List<Guid>();
			}

			if (!extras.HasExtra("crewId") 
				&& extras.HasExtra("employeeIds") && extras.HasExtra("employeeNames"))
			{
				var employeeGuids = extras.GetGuidList("employeeIds");
				// Only the first id and name are used, even if the chooser returned several. An
				// empty list leaves Guid.Empty and an empty name.
				_employeeId = employeeGuids.Any() ? employeeGuids.First() : Guid.Empty;
				var employeeNames = extras.GetStringList("employeeNames");
				// Each name entry is a pipe-delimited record that GetEmployeename unpacks.
				_employeeName = employeeNames.Any() ? GetEmployeename(employeeNames.First()) : string.Empty;

				_crewId = Guid.Empty;
				_crewName = string.Empty;
				_employeeIdsInCrew = new List<Guid>();
			}
			else
			{
                LogHost.Default.Error("CFVM:EmployeeCrewChooserDismissed:Missing:employeeIds");
                _employeeId = Guid.Empty;
				_employeeName = string.Empty;
			}

			// The label prefers the crew name, then the employee name, then a prompt.
			UpdateEmployeeCrewLabel();

			// Visibility is checked again before status, because the newly chosen employee may not
			// have a meal policy, which hides the button.
			SetMealBreakButtonVisibility();
			SetMealBreakButtonStatus();

			// The crew member ids are cached with the crew id so that
			// DetermineSelectedEmployeeCrew can restore the crew without fetching its members.
			_persistentCache.Put(CrewIdKey, _crewId);
			_persistentCache.Put(EmployeeIdKey, _employeeId);
			_persistentCache.Put(EmployeeIdsKey, _employeeIdsInCrew);
		}

		/// <summary>
		/// Visible only when some employee in the viewset has a meal policy and either no single
		/// employee is selected or that employee has one. Selecting a crew alone keeps the employee
		/// id empty, so the button stays visible.
		/// </summary>
		private void SetMealBreakButtonVisibility()
		{
			IsMealBreakButtonVisible = _hasAtLeastOneEmployeeInViewsetInMealBreakPolicy &&
									 (_employeeId == Guid.Empty || _nativeDataService.UserHasMealPolicy(_employeeId));
		}

		/// <summary>
		/// Enablement needs a location plus either a crew with members or a single employee. For a
		/// crew, it is enabled if any member is in the clocked-in-with-meal-break list. For a
		/// single employee, the text also switches to "End Meal Break" while that employee is on a
		/// break.
		/// </summary>
		private void SetMealBreakButtonStatus()
		{
			if (!IsMealBreakButtonVisible) return;

			// The crew branch is tried first, so a restored state holding both a crew and an
			// employee uses the crew rule. That branch always ends with the default "Meal Break"
			// text.
			if (_crewId != Guid.Empty && _locationId != Guid.Empty && /* Should see crew meal breaks */ _employeeIdsInCrew.Any())
			{
				var clockedInWithMealBreak = _nativeDataService.FetchEmployeesClockedInWithMealBreak();
				IsMealBreakButtonEnabled = clockedInWithMealBreak.Any(x => x.Employee != null && _employeeIdsInCrew.Contains(x.Employee.EmployeeId));
			}
			else if (_employeeId != Guid.Empty && _locationId != Guid.Empty)
			{
				var clockedInWithMealBreak = _nativeDataService.FetchEmployeesClockedInWithMealBreak();
				IsMealBreakButtonEnabled = clockedInWithMealBreak.Any(x => x.Employee?.EmployeeId == _employeeId);

				// Returns early so the final line does not overwrite the End/Start text just set.
				// When not enabled, control falls through to the default text.
				if (IsMealBreakButtonEnabled)
				{
					MealBreakButtonText = clockedInWithMealBreak.Any(x => x.Employee?.EmployeeId == _employeeId && x.IsOnMealBreak) 
						? L("End Meal Break") 
						: L("Meal Break");
					return;
				}
			}
			else
			{				
				IsMealBreakButtonEnabled = false;
			}

			MealBreakButtonText = L("Meal Break");
		}

		/// <summary>
		/// Takes the id and display name directly from the chooser without checking them against
		/// the current location, then caches the id.
		/// </summary>
		private void CostCodeChooserDismissed(Extras extras)
		{
			if (extras.HasExtra("costCodeId") && extras.HasExtra("costCodeName"))
			{
				_costCodeId = extras.GetGuid("costCodeId");
				_costCodeName = extras.GetString("costCodeName");
			}
			else
			{
                LogHost.Default.Error("CFVM:CostCodeChooserDismissed:Missing:costCodeId");
                _costCodeId = Guid.Empty;
				_costCodeName = string.Empty;
			}

			CostCodeLabelText = !String.IsNullOrEmpty(_costCodeName) ? _costCodeName : L("Choose cost code");

			_persistentCache.Put(CostCodeIdKey, _costCodeId);
		}

        /// <summary>
        /// A new location can invalidate the chosen cost code. DetermineSelectedCostCode then
        /// clears it when the location's viewset lacks it. Status is refreshed last because
        /// enablement depends on _locationId.
        /// </summary>
        private void LocationChooserDismissed(Extras extras)
        {
            if (extras.HasExtra("locationId") && extras.HasExtra("locationName"))
            {
                _locationId = extras.GetGuid("locationId");
                _locationName = extras.GetString("locationName");

                // Checks only when a cost code is already chosen. An empty one has nothing to
                // validate.
                if (_costCodeId != Guid.Empty)
                {
					DetermineSelectedCostCode(_costCodeId, _locationId);
				}
            }
            else
            {
                LogHost.Default.Error("CFVM:LocationChooserDismissed:Missing:ChooserLocationIdKey");
                _locationId = Guid.Empty;
                _locationName = string.Empty;
			}

            LocationLabelText = !String.IsNullOrEmpty(_locationName) ? _locationName : L("Choose location");

            _persistentCache.Put(LocationIdKey, _locationId);

			SetMealBreakButtonStatus();
        }

		/// <summary>
		/// Crew first, then employee, then the prompt. This precedence also decides the
		/// employeeCrewName sent by ClockEvent.
		/// </summary>
		private void UpdateEmployeeCrewLabel()
		{
			if (!String.IsNullOrEmpty(_crewName))
			{
				EmployeeCrewLabelText = _crewName;
			}
			else if(!String.IsNullOrEmpty(_employeeName))
			{
				EmployeeCrewLabelText = _employeeName;
			}
			else
			{
				EmployeeCrewLabelText = L("Choose employee or crew");
			}
        }

        /// <summary>
        /// Returns "-" for null. Otherwise it splits on '|' and formats a name from fields 2 to 5,
        /// so the record needs at least six parts. If the formatter returns null, "-" is used.
        /// </summary>
        private String GetEmployeename(string data)
        {
            if(data == null)
            {
                return "-";
            }
            var splits = data.Split('|');
            return splits[2].FormatName(splits[3], splits[4], splits[5], _appPrefsService) ?? "-";
        }

        /// <summary>
        /// Shows a warning prompt for the first missing field and returns false. Employee or crew
        /// is always required. Location and cost code are required only for clocking in, so
        /// clocking out needs just a person or crew.
        /// </summary>
        private bool FieldsOkay(bool isClockIn)
        {
            string validationMessage = null;

            if (_employeeId == Guid.Empty && _crewId == Guid.Empty)
            {
				validationMessage = L("Choose employee or crew");
            }
            else if (_locationId == Guid.Empty && isClockIn)
            {
                validationMessage = L("Choose location");
            }
            else if (_costCodeId == Guid.Empty && isClockIn)
            {
				validationMessage = L("Choose cost code");
            }

            if (validationMessage != null)
            {
				_navigationService.ShowPrompt(L("Warning"), validationMessage, L("OK"), null, false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens meal-break confirmation for a single employee at the chosen moment. The fixed
        /// meal-break cost code from Constants is used as the activity, and the ids are sent as
        /// upper-case strings.
        /// </summary>
        private void StartMealBreak()
        {
			var extras = new Extras();
			extras.Put("selectedDate", DateTime.SpecifyKind(_chosenDate.Add(_chosenTime.TimeOfDay), DateTimeKind.Unspecified).ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"));
            extras.Put("mealBreakAnalyticsFeature", AnalyticsService.Feature.ClockFor.StringValueOf());
            extras.Put("activityGuid", Constants.MealBreakCostCodeGuid.ToString().ToUpper());
            extras.Put("jobsiteGuid", _locationId.ToString().ToUpper());
            extras.Put("employeeGuid", _employeeId.ToString().ToUpper());
			extras.Put("employeeName", _employeeName.ToString());
			_analyticsService.Tap(AnalyticsService.Feature.ClockFor, AnalyticsService.Property.MealBreakButtonTap);
			_navigationService.Present(this.Id, Screen.MealBreakConfirm, extras);
        }

        /// <summary>
        /// Differs from StartMealBreak by sending the isEndingMealBreak and IsClockFor flags, both
        /// present but empty, and by omitting the activity and location ids.
        /// </summary>
        private void StopMealBreak()
        {
			var extras = new Extras();
			extras.Put("selectedDate", DateTime.SpecifyKind(_chosenDate.Add(_chosenTime.TimeOfDay), DateTimeKind.Unspecified).ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"));
			extras.Put("mealBreakAnalyticsFeature", AnalyticsService.Feature.ClockFor.StringValueOf());
			extras.Put("isEndingMealBreak", "");
			extras.Put("IsClockFor", "");
			extras.Put("employeeGuid", _employeeId.ToString().ToUpper());
			extras.Put("employeeName", _employeeName.ToString());
			_analyticsService.Tap(AnalyticsService.Feature.ClockFor, AnalyticsService.Property.MealBreakButtonTap);
			_navigationService.Present(this.Id, Screen.MealBreakConfirm, extras);
        }

        /// <summary>
        /// Asks the chooser to allow crews, return employee details and list only time-card
        /// employees. EmployeeCrewChooserDismissed then reads the crewId, crewName, employeeIds and
        /// employeeNames it sends back.
        /// </summary>
        private void ChooseEmployee()
		{
			var extras = new Extras();
			extras.Put("returnEmployeeDetail", true);
			extras.Put("allowChooseGroup", true);
			extras.Put("timeCardsOnly", true);
			_navigationService.Present(this.Id, Screen.EmployeeCrewChooser, extras);
		}

		/// <summary>
		/// Sends the chosen location, when there is one, under curtainJobsiteGuid. The cost code
		/// returned is not checked again against it here.
		/// </summary>
		private void ChooseCostCode()
		{
            var extras = Extras.Create("showEmployeeDefault", false);

            if (_locationId != Guid.Empty)
            {
                extras.Put("curtainJobsiteGuid", _locationId.ToString().ToUpper());
            }
            _navigationService.Present(Id, Screen.CostCodeChooser, extras);
		}

        private void ChooseLocation()
        {
			_navigationService.Present(Id, Screen.LocationChooser, Extras.Create("showEmployeeDefault", false));
        }

        /// <summary>
        /// Preselects the current equipment in the chooser. With nothing chosen, it opens with
        /// empty extras.
        /// </summary>
        private void ChooseEquipment()
        {
            var extras = new Extras();
            if (_equipmentIds.Any())
            {
                extras.Put(ExtraKeys.SelectedGuids, _equipmentIds);
                extras.Put(ExtraKeys.SelectedNames, _equipmentNames);
            }
            _navigationService.Present(Id, Screen.EquipmentChooser, extras);
        }

        /// <summary>
        /// Limits the date chooser to the range from 14 days ago to today. This matches
        /// IsMinimumDateSelected and the two warnings in TimeChooserDismissed.
        /// </summary>
        private void ChooseDate()
        {
            var extras = new Extras();
            extras.Put(ExtraKeys.selectedDate, DateTime.SpecifyKind(_chosenDate, DateTimeKind.Unspecified));
            extras.Put(ExtraKeys.StartDateRange, DateTime.SpecifyKind(DateTime.Now.AddDays(-14), DateTimeKind.Unspecified).Date);
            extras.Put(ExtraKeys.StopDateRange, DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).Date);
            _navigationService.Present(Id, Screen.DateChooser, extras);
        }

        /// <summary>
        /// Times are passed as hours and minutes on a fixed base day, dropping seconds. The allowed
        /// range is bounded by the current time only on today (upper bound) or on the earliest day
        /// (lower bound). Any other day is unbounded.
        /// </summary>
        private void ChooseTime()
        {
            var extras = new Extras();
			extras.Put(ExtraKeys.selectedDate,
				DateTime.SpecifyKind(DateTime.Parse("1970-01-01").AddHours(_chosenTime.Hour).AddMinutes(_chosenTime.Minute),
                DateTimeKind.Unspecified));

			if (IsTodaySelected)
			{
				extras.Put(ExtraKeys.StopDateRange,
					DateTime.SpecifyKind(DateTime.Parse("1970-01-01").AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute),
						DateTimeKind.Unspecified));
			}
			else if (IsMinimumDateSelected) 
			{
				extras.Put(ExtraKeys.StartDateRange,
					DateTime.SpecifyKind(DateTime.Parse("1970-01-01").AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute),
						DateTimeKind.Unspecified));
			}

            _navigationService.Present(this.Id, Screen.TimeChooser, extras);
        }

		/// <summary>
		/// Validates first and records the tap only if validation passes. It then sends the full
		/// selection to the confirm screen. Unchosen fields go as the empty Guid in upper case or
		/// as empty strings, and the crew id is added only when one is chosen.
		/// </summary>
		private void ClockEvent(bool isClockIn)
		{
			if (!FieldsOkay(isClockIn)) return;

			_analyticsService.Tap(AnalyticsService.Feature.ClockFor, AnalyticsService.Property.GoOrStop);

			var extras = new Extras();
			// _chosenDate holds MinValue only before DetermineDateTime has ever run. Refreshing
			// here keeps the combined moment from being built on day zero.
			if (_chosenDate == DateTime.MinValue)
			{
				DetermineDateTime();
			}

			// Sent as a string made from the chosen day plus the chosen time of day, with
			// Unspecified kind.
			extras.Put("selectedDate", DateTime.SpecifyKind(_chosenDate.Add(_chosenTime.TimeOfDay), DateTimeKind.Unspecified).ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"));

			//Clocking for
			if (_crewId != Guid.Empty) extras.Put("crewGuid", _crewId.ToString().ToUpper());

			extras.Put("isClockInFor", isClockIn);
			extras.Put("jobsiteName", _locationName);
			extras.Put("jobsiteGuid", _locationId.ToString().ToUpper());
			extras.Put("employeeGuid", _employeeId.ToString().ToUpper());
			extras.Put("employeeCrewName", _employeeCrewLabelText);
			extras.Put("activityName", _costCodeName);
			extras.Put("activityGuid", _costCodeId.ToString().ToUpper());
			// Sent as the list itself, unlike the ids above, which are sent as upper-case strings.
			extras.Put("equipmentGuids", _equipmentIds);

            _navigationService.Present(this.Id, Screen.ClockForConfirm, extras);
        }

		/// <summary>
		/// Opens the clocked-in list at the chosen moment. It is filtered to the chosen location
		/// when one is set, and that location is passed as a Guid rather than a string.
		/// </summary>
		private void ShowClockedInListScreen(AnalyticsService.Property analyticsProperty)
		{
			var extras = new Extras();
			extras.Put("selectedDate", DateTime.SpecifyKind(_chosenDate.Add(_chosenTime.TimeOfDay), DateTimeKind.Unspecified).ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"));
			if (_locationId != Guid.Empty)
			{
				extras.Put("jobsiteGuid", _locationId);
			}

			_analyticsService.Tap(AnalyticsService.Feature.ClockFor, analyticsProperty);
			_navigationService.Present(this.Id, Screen.ClockedInList, extras);
		}

		/// <summary>
		/// For a crew, this opens the clocked-in list filtered to the crew, so breaks can be
		/// handled per member. For a single employee with a location, it either ends the current
		/// break or starts one. Without a crew, or without both an employee and a location, the tap
		/// does nothing.
		/// </summary>
		private void MealBreakEvent()
		{
			//Crew meal break
			if (_crewId != Guid.Empty)
			{
				var extras = new Extras();
				extras.Put("selectedDate", DateTime.SpecifyKind(_chosenDate.Add(_chosenTime.TimeOfDay), DateTimeKind.Unspecified).ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"));

				if (_locationId != Guid.Empty) extras.Put("jobsiteGuid", _locationId);
				if (!String.IsNullOrEmpty(_crewName)) extras.Put("crewName", _crewName);
				if (_crewId != Guid.Empty) extras.Put("crewGuid", _crewId);
				// The member ids restored or returned by the chooser are passed so the list can
				// narrow to this crew.
				if (_employeeIdsInCrew.Any()) extras.Put("employeeGuids", _employeeIdsInCrew);

				_navigationService.Present(this.Id, Screen.ClockedInList, extras);
			}
			//Individual meal break
			else if (_employeeId != Guid.Empty && _locationId != Guid.Empty)
			{
				var clockedInWithMealBreak = _nativeDataService.FetchEmployeesClockedInWithMealBreak();
				// Reads the meal-break list again at tap time instead of trusting
				// MealBreakButtonText, so the start/stop choice reflects the latest data.
				if (clockedInWithMealBreak.Any(x => x.Employee?.EmployeeId == _employeeId && x.IsOnMealBreak))
				{
					StopMealBreak();
				}
				else
				{
                    // Compares with the device user's own employee id to tell self-selection apart
                    // in analytics. StartMealBreak then records its own separate tap event.
                    if (_employeeId.Equals(_appPrefsService.EmployeeGuid)) {
						_analyticsService.Custom(AnalyticsService.Feature.ClockFor, AnalyticsService.Property.MealBreakButton, AnalyticsService.Value.SelfSelected);
                    } else {
						_analyticsService.Custom(AnalyticsService.Feature.ClockFor, AnalyticsService.Property.MealBreakButton, AnalyticsService.Value.NotSelfSelected);

                    }
					StartMealBreak();
				}
			}
		}
	}
}
