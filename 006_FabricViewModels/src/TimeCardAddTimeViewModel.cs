/*
 * Drives a screen that builds or edits one time entry: location, cost code, equipment, start and
 * stop date and time, and comments. InitialUpdate reads the launch extras, and in edit mode loads
 * the existing record into the selection fields. Choices come back through ScreenDismissed from
 * the chooser and picker screens, and each return updates the selection fields and their "Changed"
 * markers, then recomputes whether Save is allowed. On save, a regular entry is turned into a
 * punch change set and sent. A meal break or automatic lunch is sent as a whole updated record
 * instead. Either path then waits for the policy time cards to refresh before dismissing with
 * result extras.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Punch.Dto;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.Shared;
using Fabric.Services.Data.UserSession;
using Fabric.ViewModels.Utils;
using Newtonsoft.Json;
using ReactiveUI;

namespace Fabric.ViewModels
{
    public class TimeCardAddTimeViewModel : BaseViewModel
    {
        // 'tag' extra is used to distinguish between either start or stop picker
        public const int START = 0;
        public const int STOP = 1;

        /// <summary>
        /// Keys for extras. EmployeeIdArg is read in InitialUpdate. The other two are written by
        /// SavePostAction for the screen that presented this one.
        /// </summary>
        public const string EmployeeIdArg               = "EmployeeIdArg";
        public const string ShouldRefreshAfterSave      = "ShouldRefreshAfterSave";
        public const string DisplayErrorOnUpdatingTimeCard = "DisplayErrorOnUpdatingTimeCard";

        /// <summary>
        /// Static captions for the form rows, localized once in the constructor; only ClockOutLabel
        /// is replaced later, by the meal-break override.
        /// </summary>
        private string _locationLabel;
        private string _costCodeLabel;
        private string _equipmentLabel;
        private string _startDateLabel;
        private string _startTimeLabel;
        private string _stopDateLabel;
        private string _stopTimeLabel;
        private string _clockOutLabel;

        /// <summary>
        /// Display texts for each selection; they start as localized "Select ..." placeholders and
        /// are replaced as values are picked or loaded.
        /// </summary>
        private string _selectedLocationText;
        private string _selectedCostCodeText;
        private string _selectedEquipmentText;
        private string _selectedStartDateText;
        private string _selectedStartTimeText;
        private string _selectedStopDateText;
        private string _selectedStopTimeText;

        /// <summary>
        /// Each holds either ChangedText or an empty string; they are set only in edit mode, and a
        /// non-empty value marks that field as differing from the original record.
        /// </summary>
        private string _locationChangedLabel;
        private string _costCodeChangedLabel;
        private string _equipmentChangedLabel;
        private string _startChangedLabel;
        private string _stopChangedLabel;

        private bool _isEquipmentVisible;
        private bool _isCostCodeEnabled;

        private string _warningText;
        private string _errorText;

        private string _saveButtonText;
        private string _cancelButtonText;

        private bool _isSaveEnabled;

        /// <summary>
        /// Bound toggle for the stop fields; BuildDesiredTimeRecord and UpdateWarningsAndErrors
        /// ignore the stop date and time while it is off.
        /// </summary>
        private bool _clockOutOn;

        private string _commentsLabel;
        private string _commentsText;

        private readonly IDateTimeService _dateTimeService;
        private readonly IPunchRemoteDataProvider _punchRemoteDataProvider;
        private readonly ITimeCardDataProvider _timeCardDataProvider;
        private readonly IPolicyRemoteDataProvider _policyRemoteDataProvider;
        private readonly IConnectivityService _connectivityService;
        private readonly IAppPrefsService _appPrefsService;
        private readonly IPunchCalculatorService _punchCalculatorService;

        /// <summary>
        /// Guid.Empty means nothing has been selected, which IsValidForSave checks. The date fields
        /// hold only the date part and the time fields only the time of day; the two are added
        /// together at validation and save time.
        /// </summary>
        private Guid _selectedLocationId;
        private Guid _selectedCostCodeId;
        private IList<Guid> _selectedEquipmentIds;
        private IList<string> _selectedEquipmentNames;
        private DateTime? _selectedStartDate;
        private DateTime? _selectedStopDate;
        private TimeSpan? _selectedStartTime;
        private TimeSpan? _selectedStopTime;

        private Guid _employeeId;

        /// <summary>
        /// Non-null only in edit mode. It switches on the changed markers, chooses the submit path
        /// in SaveButtonTap, and is the baseline handed to the punch calculator.
        /// </summary>
        private TimeRecord _originalTimeRecord;
        /// <summary>
        /// Stays false until the server has accepted a save, so SavePostAction reports whether the
        /// caller should refresh.
        /// </summary>
        private bool _shouldRefreshAfterSaveFlag;

        /// <summary>
        /// Read from the launch extras; when false, the stop date picker cannot reach past the last
        /// day of the shown week.
        /// </summary>
        private bool _isNextWeekAvailable;

        public RelayCommand ChooseLocationCommand { get; }
        public RelayCommand ChooseCostCodeCommand { get; }
        public RelayCommand ChooseEquipmentCommand { get; }
        public RelayCommand ShowDatePickerCommand { get; }
        public RelayCommand ShowTimePickerCommand { get; }
        public RelayCommand ShowStopDatePickerCommand { get; }
        public RelayCommand ShowStopTimePickerCommand { get; }
        public RelayCommand ClockOutChangeCommand { get; set; }
        public RelayCommand SaveButtonTapCommand { get; }
        public RelayCommand CancelButtonTapCommand { get; }

        public string LocationLabel
        {
            get { return _locationLabel; }
            set { this.RaiseAndSetIfChanged(ref _locationLabel, value); }
        }

        public string CostCodeLabel
        {
            get { return _costCodeLabel; }
            set { this.RaiseAndSetIfChanged(ref _costCodeLabel, value); }
        }

        public string EquipmentLabel
        {
            get { return _equipmentLabel; }
            set { this.RaiseAndSetIfChanged(ref _equipmentLabel, value); }
        }

        public string StartDateLabel
        {
            get { return _startDateLabel; }
            set { this.RaiseAndSetIfChanged(ref _startDateLabel, value); }
        }

        public string StartTimeLabel
        {
            get { return _startTimeLabel; }
            set { this.RaiseAndSetIfChanged(ref _startTimeLabel, value); }
        }

        public string StopDateLabel
        {
            get { return _stopDateLabel; }
            set { this.RaiseAndSetIfChanged(ref _stopDateLabel, value); }
        }

        public string StopTimeLabel
        {
            get { return _stopTimeLabel; }
            set { this.RaiseAndSetIfChanged(ref _stopTimeLabel, value); }
        }

        public string ClockOutLabel
        {
            get { return _clockOutLabel; }
            set { this.RaiseAndSetIfChanged(ref _clockOutLabel, value); }
        }

        public string SelectedLocationText
        {
            get { return _selectedLocationText; }
            set { this.RaiseAndSetIfChanged(ref _selectedLocationText, value); }
        }

        public string SelectedCostCodeText
        {
            get { return _selectedCostCodeText; }
            set { this.RaiseAndSetIfChanged(ref _selectedCostCodeText, value); }
        }

        public string SelectedEquipmentText
        {
            get { return _selectedEquipmentText; }
            set { this.RaiseAndSetIfChanged(ref _selectedEquipmentText, value); }
        }

        public string SelectedStartDateText
        {
            get { return _selectedStartDateText; }
            set { this.RaiseAndSetIfChanged(ref _selectedStartDateText, value); }
        }

        public string SelectedStartTimeText
        {
            get { return _selectedStartTimeText; }
            set { this.RaiseAndSetIfChanged(ref _selectedStartTimeText, value); }
        }

        public string SelectedStopDateText
        {
            get { return _selectedStopDateText; }
            set { this.RaiseAndSetIfChanged(ref _selectedStopDateText, value); }
        }

        public string SelectedStopTimeText
        {
            get { return _selectedStopTimeText; }
            set { this.RaiseAndSetIfChanged(ref _selectedStopTimeText, value); }
        }

        public string LocationChangedLabel
        {
            get { return _locationChangedLabel; }
            set { this.RaiseAndSetIfChanged(ref _locationChangedLabel, value); }
        }

        public string CostCodeChangedLabel
        {
            get { return _costCodeChangedLabel; }
            set { this.RaiseAndSetIfChanged(ref _costCodeChangedLabel, value); }
        }

        public string EquipmentChangedLabel
        {
            get { return _equipmentChangedLabel; }
            set { this.RaiseAndSetIfChanged(ref _equipmentChangedLabel, value); }
        }

        public string StartChangedLabel
        {
            get { return _startChangedLabel; }
            set { this.RaiseAndSetIfChanged(ref _startChangedLabel, value); }
        }

        public string StopChangedLabel
        {
            get { return _stopChangedLabel; }
            set { this.RaiseAndSetIfChanged(ref _stopChangedLabel, value); }
        }

        public bool IsEquipmentVisible
        {
            get { return _isEquipmentVisible; }
            set { this.RaiseAndSetIfChanged(ref _isEquipmentVisible, value); }
        }

        public bool IsCostCodeEnabled
        {
            get { return _isCostCodeEnabled; }
            set { this.RaiseAndSetIfChanged(ref _isCostCodeEnabled, value); }
        }

        public string WarningText
        {
            get { return _warningText; }
            set { this.RaiseAndSetIfChanged(ref _warningText, value); }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set { this.RaiseAndSetIfChanged(ref _errorText, value); }
        }

        public string SaveButtonText
        {
            get { return _saveButtonText; }
            set { this.RaiseAndSetIfChanged(ref _saveButtonText, value); }
        }

        public string CancelButtonText
        {
            get { return _cancelButtonText; }
            set { this.RaiseAndSetIfChanged(ref _cancelButtonText, value); }
        }

        public bool IsSaveEnabled
        {
            get { return _isSaveEnabled; }
            set { this.RaiseAndSetIfChanged(ref _isSaveEnabled, value); }
        }

        public bool ClockOutOn
        {
            get { return _clockOutOn; }
            set { this.RaiseAndSetIfChanged(ref _clockOutOn, value); }
        }

        public string CommentsLabel
        {
            get { return _commentsLabel; }
            set { this.RaiseAndSetIfChanged(ref _commentsLabel, value); }
        }

        public string CommentsText
        {
            get { return _commentsText; }
            set { this.RaiseAndSetIfChanged(ref _commentsText, value); }
        }

        /// <summary>
        /// Changed markers only make sense against an original record, so they are computed only
        /// while editing.
        /// </summary>
        private bool ShowChangedLabels
        {
            get { return _originalTimeRecord != null; }
        }

        private bool IsMealBreak
        {
            get { return _selectedCostCodeId == Constants.MealBreakCostCodeGuid; }
        }

        /// <summary>
        /// Location, cost code, equipment and start count as punch-in changes; only stop counts as
        /// a punch-out change, which IsValidForSave uses to allow stop-only edits.
        /// </summary>
        private bool AnyPunchInFieldChanged
        {
            get { return !string.IsNullOrEmpty(_locationChangedLabel) || !string.IsNullOrEmpty(_costCodeChangedLabel) || !string.IsNullOrEmpty(_equipmentChangedLabel) || !string.IsNullOrEmpty(_startChangedLabel); }
        }

        private bool AnyPunchOutFieldChanged
        {
            get { return !string.IsNullOrEmpty(_stopChangedLabel); }
        }

        private string ChangedText
        {
            get { return L("Changed"); }
        }

        private string OfflineText
        {
            get { return L("Your device needs to be online to add time, please try again when you have an Internet connection."); }
        }

        public TimeCardAddTimeViewModel(ILocalizationService localizationService,
                                        ISessionService      sessionService,
                                        IAppPrefsService appPrefsService,
                                        IConnectivityService connectivityService,
                                        IPunchRemoteDataProvider punchRemoteDataProvider,
                                        ITimeCardDataProvider timeCardDataProvider,
                                        IPolicyRemoteDataProvider policyRemoteDataProvider,
                                        IDateTimeService dateTimeService,
                                        IPunchCalculatorService punchCalculatorService)
            : base(localizationService, sessionService)
        {
            // The base constructor receives the localization service as well; it is also stored
            // here directly.
            _connectivityService           = connectivityService;
            _localizationService           = localizationService;
            _dateTimeService               = dateTimeService;
            _punchRemoteDataProvider       = punchRemoteDataProvider;
            _appPrefsService               = appPrefsService;
            _punchCalculatorService        = punchCalculatorService;
            _timeCardDataProvider          = timeCardDataProvider;
            _policyRemoteDataProvider      = policyRemoteDataProvider;

            // The four picker commands share two methods, told apart by the START or STOP tag that
            // the picker sends back.
            ChooseLocationCommand      = new RelayCommand(ChooseLocation);
            ChooseCostCodeCommand      = new RelayCommand(ChooseCostCode);
            ChooseEquipmentCommand     = new RelayCommand(ChooseEquipment);
            ShowDatePickerCommand      = new RelayCommand(() => ShowDatePicker(START));
            ShowTimePickerCommand      = new RelayCommand(() => ShowTimePicker(START));
            ShowStopDatePickerCommand  = new RelayCommand(() => ShowDatePicker(STOP));
            ShowStopTimePickerCommand  = new RelayCommand(() => ShowTimePicker(STOP));
            ClockOutChangeCommand      = new RelayCommand(ClockOutChange);
            SaveButtonTapCommand       = new RelayCommand(SaveButtonTap, CanExecuteSave);
            CancelButtonTapCommand     = new RelayCommand(Dismiss);

            Title               = L("Add Time");
            LocationLabel       = L("Location");
            CostCodeLabel       = L("Cost code");
            EquipmentLabel      = L("Equipment");
            StartTimeLabel      = L("Start Time");
            StartDateLabel      = L("Start Date");
            StopTimeLabel       = L("Stop Time");
            StopDateLabel       = L("Stop Date");
            ClockOutLabel       = L("Clock out");
            SaveButtonText      = L("Save");
            CancelButtonText    = L("Cancel");
            CommentsLabel       = L("Comments (optional)");
            SelectedLocationText  = L("Select Location");
            SelectedCostCodeText  = L("Select Cost Code");
            SelectedEquipmentText = L("Select Equipment");
            SelectedStartDateText = L("Select Date");
            SelectedStartTimeText = L("Select Time");
            SelectedStopDateText  = L("Select Date");
            SelectedStopTimeText  = L("Select Time");
            // The form opens with no stop time, so a new entry starts as punch-in only until the
            // toggle is turned on.
            ClockOutOn            = false;

            IsEquipmentVisible  = true;
            IsCostCodeEnabled   = true;
            LocationChangedLabel    = string.Empty;
            CostCodeChangedLabel    = string.Empty;
            EquipmentChangedLabel   = string.Empty;
            StartChangedLabel       = string.Empty;
            StopChangedLabel        = string.Empty;
            WarningText         = string.Empty;
            ErrorText           = string.Empty;

            // Empty GUIDs and null date and time values are the "not chosen" states that the
            // validation methods test for.
            _selectedLocationId   = Guid.Empty;
            _selectedCostCodeId   = Guid.Empty;
            _selectedEquipmentIds = new List<Guid>();
            _selectedEquipmentNames = new List<string>();
            _selectedStartDate    = null;
            _selectedStopDate     = null;
            _selectedStartTime    = null;
            _selectedStopTime     = null;
        }

        public override void InitialUpdate()
        {
            base.InitialUpdate();

            // The employee id and next-week flag come from the presenting screen's extras and are
            // needed later by the date picker and both submit paths.
            _employeeId = _extras.GetGuid(EmployeeIdArg);

            _isNextWeekAvailable = _extras.GetBool(Constants.ExtraKeys.IsNextWeekAvailable);

            // Check for edit mode
            if (_extras.HasExtra(Constants.ExtraKeys.TimeRecord))
            {
                // The record arrives as JSON in the extras; its presence is what puts the screen
                // in edit mode.
                TimeRecord original = JsonConvert.DeserializeObject<TimeRecord>(_extras.GetString(Constants.ExtraKeys.TimeRecord));
                _originalTimeRecord = original;
                Title = L("Edit Time");
                SetStateFromTimeRecord(original);
                // Validation runs right after loading so warning and error texts reflect the
                // loaded span before the user touches anything.
                UpdateWarningsAndErrors();
            }

            // Handle meal break overrides
            if (_extras.HasExtra(Constants.ExtraKeys.IsMealBreak) && _extras.GetBool(Constants.ExtraKeys.IsMealBreak))
            {
                // This block runs after edit-mode loading, so the meal-break cost code and labels
                // override whatever the loaded record held.
                IsEquipmentVisible      = false;
                IsCostCodeEnabled       = false;
                ClockOutLabel           = L("End Break");
                SelectedCostCodeText    = L("Meal Break");
                _selectedCostCodeId     = Constants.MealBreakCostCodeGuid;

                if (_originalTimeRecord != null)
                {
                    Title = L("Edit Meal Break");
                }
                else
                {
                    Title = L("Add Meal Break");
                    // A new meal break is preset to the work date from the extras for both start
                    // and stop. The kind is set to Unspecified so later date arithmetic treats it
                    // as a plain calendar date.
                    DateTime workDate = _extras.GetDateTime(Constants.ExtraKeys.WorkDate);
                    SelectedStartDateText = SelectedStopDateText = workDate.ToString("MMM d, yyyy");
                    _selectedStartDate = _selectedStopDate = DateTime.SpecifyKind(workDate, DateTimeKind.Unspecified);
                }
            }

            // Computes the initial Save state from whatever the two blocks above filled in.
            IsSaveEnabled = IsValidForSave();
        }

        /// <summary>
        /// Copies an existing record into the selection fields, setting display texts and the
        /// backing values together so they stay in step.
        /// </summary>
        private void SetStateFromTimeRecord(TimeRecord timeRecord)
        {
            // The location is taken only when the record also has a start time, which matches the
            // rule in LocationChooserDismissed for clearing its changed marker.
            if (timeRecord.LocationId != null)
            {
                if (timeRecord.StartTime != null)
                {
                    _selectedLocationId         = (Guid)timeRecord.LocationId;
                    SelectedLocationText        = timeRecord.LocationName;
                }
            }

            // The cost code is copied unless it equals this fixed GUID, in which case the "Select
            // Cost Code" placeholder and Guid.Empty remain.
            if (timeRecord.CostCodeId != new Guid("3e7ce3dd-ca59-4878-840b-fca2abb43411"))
            {
                _selectedCostCodeId     = timeRecord.CostCodeId;
                SelectedCostCodeText    = timeRecord.CostCodeName;
            }

            // The equipment ids and names are kept in parallel lists so ChooseEquipment can pass
            // both back to the chooser for preselection.
            if (timeRecord.Equipments?.Any() == true)
            {
                _selectedEquipmentIds   = timeRecord.Equipments.Select(x => x.EquipmentId).ToList();
                _selectedEquipmentNames = timeRecord.Equipments.Select(x => x.EquipmentName).ToList();
                SelectedEquipmentText   = timeRecord.Equipments.ToConcatenatedNames();
            }

            // Splits the start timestamp into its date at midnight and its time of day. For
            // example, 14:30 on a given day gives that day at 00:00 plus a 14:30 TimeSpan.
            if (timeRecord.StartTime != null)
            {
                SelectedStartDateText   = ((DateTime)timeRecord.StartTime).ToString("MMM d, yyyy");
                SelectedStartTimeText   = ((DateTime)timeRecord.StartTime).ToString("h:mm tt");
                _selectedStartDate      = ((DateTime)timeRecord.StartTime).Date;
                _selectedStartTime      = ((DateTime)timeRecord.StartTime).TimeOfDay;
            }

            // The stop is loaded when it is not a virtual punch, or when the record is an
            // automatic lunch deduction; loading it also turns ClockOutOn on.
            if ((timeRecord.StopIsVirtualPunch == false) || (timeRecord.Type == TimeRecordType.AutomaticLunchDeduction))
            {
                if (timeRecord.StopTime != null)
                {
                    ClockOutOn              = true;
                    SelectedStopDateText    = ((DateTime)timeRecord.StopTime).ToString("MMM d, yyyy");
                    SelectedStopTimeText    = ((DateTime)timeRecord.StopTime).ToString("h:mm tt");
                    _selectedStopDate       = ((DateTime)timeRecord.StopTime).Date;
                    _selectedStopTime       = ((DateTime)timeRecord.StopTime).TimeOfDay;
                }
            }

            CommentsText = timeRecord.Comments;
        }

        public override void ScreenDismissed(Screen screen, string extras)
        {
            base.ScreenDismissed(screen, extras);
            // Chooser and picker results arrive as a serialized extras string, which is parsed
            // here for the matching handler.
            switch (screen)
            {
                case Screen.LocationChooser:
                    LocationChooserDismissed(new Extras(extras));
                    break;
                case Screen.CostCodeChooser:
                    CostCodeChooserDismissed(new Extras(extras));
                    break;
                case Screen.EquipmentChooser:
                    EquipmentChooserDismissed(new Extras(extras));
                    break;
                case Screen.DatePicker:
                    DatePickerDismissed(new Extras(extras));
                    // Only date and time changes can alter the span, so only these two cases
                    // re-run the warning and error check.
                    UpdateWarningsAndErrors();
                    break;
                case Screen.TimePicker:
                    TimePickerDismissed(new Extras(extras));
                    UpdateWarningsAndErrors();
                    break;
                default:
                    break;
            }
            // Save availability is recomputed after every dismissal, including screens not handled
            // above.
            IsSaveEnabled = IsValidForSave();
        }

        private void LocationChooserDismissed(Extras extras)
        {
            // A location is always returned with its name, and both replace the current selection.
            _selectedLocationId     = extras.GetGuid("locationId");
            SelectedLocationText    = extras.GetString("locationName");
            if (ShowChangedLabels)
            {
                // The marker clears only when the id matches the original and the original had a
                // start time; otherwise the original location was never loaded, so any pick counts
                // as a change.
                LocationChangedLabel = (_selectedLocationId == _originalTimeRecord.LocationId && _originalTimeRecord.StartTime != null)
                    ? string.Empty : ChangedText;
            }
        }

        private void CostCodeChooserDismissed(Extras extras)
        {
            _selectedCostCodeId     = extras.GetGuid("costCodeId");
            SelectedCostCodeText    = extras.GetString("costCodeName");
            if (ShowChangedLabels)
            {
                // Compares only the id, so picking the same cost code again clears the marker.
                CostCodeChangedLabel = (_selectedCostCodeId == _originalTimeRecord.CostCodeId) ? string.Empty : ChangedText;
            }
        }

        private void EquipmentChooserDismissed(Extras extras)
        {
            _selectedEquipmentIds   = extras.GetGuidList("equipmentGuids");
            _selectedEquipmentNames = extras.GetStringList("equipmentNames");
            // An empty selection from the chooser restores the placeholder text instead of showing
            // a blank.
            if (_selectedEquipmentNames.Any())
            {
                SelectedEquipmentText   = string.Join(", ", _selectedEquipmentNames);
            }
            else
            {
                SelectedEquipmentText = L("Select Equipment");
            }

            if (ShowChangedLabels)
            {
                IList<Guid> selectedEquipmentIds    = _selectedEquipmentIds;
                // A null equipment list on the original is treated as empty by AreListsSame, so
                // clearing all equipment on such a record shows no change.
                IList<Guid> originalEquipmentIds    = _originalTimeRecord.Equipments?.Select(e => e.EquipmentId).ToList();
                EquipmentChangedLabel               = AreListsSame(selectedEquipmentIds, originalEquipmentIds) ? string.Empty : ChangedText;
            }
        }

        private void DatePickerDismissed(Extras extras)
        {
            // The tag sent by ShowDatePicker says which date this is. Setting the kind to
            // Unspecified keeps the returned date a plain calendar date.
            DateTime selectedDate = DateTime.SpecifyKind(extras.GetDateTime(Constants.ExtraKeys.selectedDate), DateTimeKind.Unspecified);
            if (extras.GetInt("tag").Equals(START))
            {
                _selectedStartDate      = selectedDate.Date;
                SelectedStartDateText   = selectedDate.ToString("MMM d, yyyy");

                if (ShowChangedLabels)
                {
                    // Only the date part is compared, so a start date picked equal to the original
                    // clears the marker even if the time was changed earlier; time changes set the
                    // same marker in TimePickerDismissed.
                    StartChangedLabel = AreDatesDifferent(_originalTimeRecord.StartTime, _selectedStartDate) ? ChangedText : string.Empty;
                }
            }
            else
            {
                _selectedStopDate       = selectedDate.Date;
                SelectedStopDateText    = selectedDate.ToString("MMM d, yyyy");

                if (ShowChangedLabels)
                {
                    StopChangedLabel  = AreDatesDifferent(_originalTimeRecord.StopTime, _selectedStopDate) ? ChangedText : string.Empty;
                }
            }
        }

        private void TimePickerDismissed(Extras extras)
        {
            // The picker returns a full DateTime, but only its hour and minute are kept. For
            // example, 14:37:52 becomes a TimeSpan of 14:37:00.
            DateTime selectedDate = DateTime.SpecifyKind(extras.GetDateTime(Constants.ExtraKeys.selectedDate), DateTimeKind.Unspecified);
            if (extras.GetInt("tag").Equals(START))
            {
                _selectedStartTime      = new TimeSpan(selectedDate.Hour, selectedDate.Minute, 0);
                DateTime returnedDate   = extras.GetDateTime("selectedDate");
                // The display text is formatted from the returned value, so 14:37 shows as "2:37
                // PM".
                SelectedStartTimeText   = returnedDate.ToString("h:mm tt");

                if (ShowChangedLabels)
                {
                    DateTime? originalTimeRecordStartTime   = _originalTimeRecord.StartTime;
                    TimeSpan? originalTimeSpan              = originalTimeRecordStartTime?.TimeOfDay;
                    // The original's time of day is compared with the chosen time. The comparison
                    // is exact, so seconds count as well as hours and minutes.
                    StartChangedLabel                       = AreTimeSpansDifferent(originalTimeSpan, _selectedStartTime) ? ChangedText : string.Empty;
                }
            }
            else
            {
                _selectedStopTime       = new TimeSpan(selectedDate.Hour, selectedDate.Minute, 0);
                DateTime returnedDate   = extras.GetDateTime("selectedDate");
                SelectedStopTimeText    = returnedDate.ToString("h:mm tt");

                if (ShowChangedLabels)
                {
                    DateTime? originalTimeRecordStopTime    = _originalTimeRecord.StopTime;
                    TimeSpan? originalTimeSpan              = originalTimeRecordStopTime?.TimeOfDay;
                    StopChangedLabel                        =  AreTimeSpansDifferent(originalTimeSpan, _selectedStopTime) ? ChangedText : string.Empty;
                }
            }
        }

        /// <summary>
        /// Runs when the clock-out toggle changes and reads its new value. A meal break being
        /// turned on copies the start date to stop and asks for a time. In every other case the
        /// stop date and time are cleared, so turning it on for a regular entry starts with blank
        /// stop fields.
        /// </summary>
        private void ClockOutChange()
        {
            if (IsMealBreak && ClockOutOn)
            {
                _selectedStopDate       = _selectedStartDate;
                SelectedStopDateText    = _selectedStopDate.Value.Date.ToString("MMM d, yyyy");
                SelectedStopTimeText    = L("Select Time");
            }
            else
            {
                _selectedStopDate       = null;
                _selectedStopTime       = null;
                SelectedStopTimeText    = L("Select Time");
                SelectedStopDateText    = L("Select Date");
            }
            // The stop fields changed, so the span check and Save availability are recomputed here
            // as well.
            UpdateWarningsAndErrors();
            IsSaveEnabled = IsValidForSave();
        }

        private bool CanExecuteSave()
        {
            // Lets the command reflect the last Save state computed by IsValidForSave.
            return IsSaveEnabled;
        }

        /// <summary>
        /// Checks connectivity first; when offline the snackbar is shown and nothing is sent or
        /// marked busy.
        /// </summary>
        private async void SaveButtonTap()
        {
            if (!HasConnectivity())
            {
                return;
            }

            BusyText = L("Saving time");
            IsBusyVisible = true;

            // Note: auto/lunch is 60x "Sync" but in the app it is called meal break
            if (_originalTimeRecord != null &&
                (_originalTimeRecord.Type == TimeRecordType.MealBreak || _originalTimeRecord.Type == TimeRecordType.AutomaticLunch))
            {
                // Meal-break and automatic-lunch originals are sent as a whole record update;
                // every other case, including new entries, goes through the punch calculator.
                await SubmitAutoLunch();
            }
            else
            {
                await SubmitTimeRecord();
            }
        }

        /// <summary>
        /// Builds the record the user wants from the current selections. Comments that are blank or
        /// whitespace become an empty string; others are trimmed.
        /// </summary>
        private TimeRecord BuildDesiredTimeRecord()
        {
            string comments = string.IsNullOrWhiteSpace(CommentsText) ? string.Empty : CommentsText.Trim();
            var timeRecord =
                new TimeRecord
                {
                    LocationId      = _selectedLocationId,
                    CostCodeId      = _selectedCostCodeId,
                    Equipments      = _selectedEquipmentIds.Select(id => new TimeRecordEquipment(id)).ToList(),
                    Comments        = comments
                };

            if (_selectedStartDate.HasValue && _selectedStartTime.HasValue)
            {
                // The start is set only when both date and time are chosen; the date is at
                // midnight, so adding 13:30 gives 13:30 on that day.
                timeRecord.StartTime = _selectedStartDate.Value.Add(_selectedStartTime.Value);
            }

            // The stop is included only while the clock-out toggle is on, even if stop values are
            // still held.
            if (ClockOutOn && _selectedStopDate.HasValue && _selectedStopTime.HasValue)
            {
                timeRecord.StopTime = _selectedStopDate.Value.Add(_selectedStopTime.Value);
            }

            return timeRecord;
        }

        private async System.Threading.Tasks.Task SubmitTimeRecord()
        {
            // The calculator compares the original record (null when adding) with the desired one
            // to produce the punch changes sent to the server.
            PunchChangeSet punchChanges = _punchCalculatorService.Calculate(_employeeId, _originalTimeRecord, BuildDesiredTimeRecord());

            try
            {
                PunchResponseDto response = await _punchRemoteDataProvider.SendPunchChanges(punchChanges);

                // The (mandatory) post action after saving a time record is to Dismiss().
                // The below two lines along with this method being async Task and not void
                // are in place to pause the dismissal post action, until policy tables
                // are updated successfully after the time record save.
                _shouldRefreshAfterSaveFlag = true;
                bool displayErrorOnUpdating = false;

                // After the save succeeds, the busy text changes to show that the wait for the
                // time card refresh is now in progress.
                BusyText = L("Updating time card");

                // The policy wait is keyed by work date, taken from the start date when set and
                // otherwise from the stop date.
                DateTime workDate = _selectedStartDate ?? _selectedStopDate.Value;
                // A failed or unfinished policy refresh does not undo the save; it only adds the
                // error flag to the dismissal extras.
                if (!await PolicyWaiter.WaitForTimeCards(_employeeId, workDate, response.policyRowKey, _policyRemoteDataProvider, _appPrefsService))
                {
                    displayErrorOnUpdating = true;
                }

                IsBusyVisible = false;
                SavePostAction(displayErrorOnUpdating);
            }
            catch (Exception ex)
            {
                // The failure is logged with the current network state. A snackbar is shown only
                // for ServiceException, and its wording depends on whether the device is still
                // online.
                LogHost.Default.Error($"TAVM:{nameof(SaveButtonTap)} failed ({(_connectivityService.HasConnectivity ? "network ok" : "no network")})");
                if (ex is ServiceException)
                {
                    string message = _connectivityService.HasConnectivity ? L("There was a problem, try again.") : OfflineText;
                    _navigationService.ShowSnackbar(message);
                }

                // The screen stays open on failure, so the user can retry.
                HasBusyOperationFailed = true;
                IsBusyVisible = false;
            }
        }

        /// <summary>
        /// Sends the edited meal break as one record with the original id and the automatic-lunch
        /// type. Unlike BuildDesiredTimeRecord, the stop is included whenever its date and time are
        /// both set, whatever the toggle state.
        /// </summary>
        private async System.Threading.Tasks.Task SubmitAutoLunch()
        {
            DateTime? startDateTime = null;
            DateTime? stopDateTime = null;

            if (_selectedStartDate.HasValue && _selectedStartTime.HasValue)
            {
                startDateTime = _selectedStartDate.Value.Add(_selectedStartTime.Value);
            }

            if (_selectedStopDate.HasValue && _selectedStopTime.HasValue)
            {
                stopDateTime = _selectedStopDate.Value.Add(_selectedStopTime.Value);
            }

            // False only when both the original and current comments are null or empty and the
            // original equals the trimmed current text. In that case the record is sent with null
            // comments.
            bool isCommentsUpdated = !string.IsNullOrEmpty(_originalTimeRecord.Comments) || !string.IsNullOrEmpty(CommentsText) || _originalTimeRecord.Comments != CommentsText?.Trim();

            var timeRecord = new TimeRecord
            {
                TimeRecordId = _originalTimeRecord.TimeRecordId,
                LocationId = _selectedLocationId,
                CostCodeId = _selectedCostCodeId,
                StartTime = startDateTime,
                StopTime = stopDateTime,
                Type = TimeRecordType.AutomaticLunch,
                Comments = isCommentsUpdated ? CommentsText?.Trim() : null,
                Equipments = _selectedEquipmentIds.Select(x => new TimeRecordEquipment(x)).ToList(),
            };

            try
            {
                // The id returned by the update is what the policy wait uses for this path, where
                // the other path uses the punch response's row key.
                Guid newTimeRecordId = await _timeCardDataProvider.UpdateTimeRecord(_employeeId, timeRecord);

                // The (mandatory) post action after saving a time record is to Dismiss().
                // The below two lines along with this method being async Task and not void
                // are in place to pause the dismissal post action, until policy tables
                // are updated successfully after the time record save.
                _shouldRefreshAfterSaveFlag = true;
                BusyText = L("Updating time card");

                DateTime workDate = _selectedStartDate ?? _selectedStopDate.Value;
                bool displayErrorOnUpdating = false;
                if (!await PolicyWaiter.WaitForTimeCards(_employeeId, workDate, newTimeRecordId, _policyRemoteDataProvider, _appPrefsService))
                {
                    displayErrorOnUpdating = true;
                }

                SavePostAction(displayErrorOnUpdating);
            }
            catch (Exception ex)
            {
                LogHost.Default.Error($"TAVM:{nameof(SaveButtonTap)} failed ({(_connectivityService.HasConnectivity ? "network ok" : "no network")})");
                if (ex is ServiceException)
                {
                    string message = _connectivityService.HasConnectivity ? L("There was a problem, try again.") : OfflineText;
                    _navigationService.ShowSnackbar(message);
                }

                HasBusyOperationFailed = true;
            }

            // Runs after both success and failure; the busy indicator is hidden only once the
            // policy wait has finished or the update has failed.
            IsBusyVisible = false;
        }

        private void SavePostAction(bool displayErrorOnUpdating)
        {
            // The refresh flag is always included; the error key is added only when the policy
            // refresh did not complete.
            Extras extras = Extras.Create(ShouldRefreshAfterSave, _shouldRefreshAfterSaveFlag);
            if (displayErrorOnUpdating)
            {
                extras.Put(DisplayErrorOnUpdatingTimeCard, displayErrorOnUpdating);
            }

            _navigationService.Dismiss(Id, Screen, extras);
        }

        private void ChooseLocation()
        {
            _navigationService.Present(Id,Screen.LocationChooser, Extras.Empty);
        }

        private void ChooseCostCode()
        {
            _navigationService.Present(Id, Screen.CostCodeChooser, Extras.Empty);
        }

        /// <summary>
        /// Passes the current ids and names so the chooser can open with them preselected; with
        /// nothing selected, empty extras are sent.
        /// </summary>
        private void ChooseEquipment()
        {
            var extras = new Extras();
            if (_selectedEquipmentIds.Any())
            {
                extras.Put(Constants.ExtraKeys.SelectedGuids, _selectedEquipmentIds);
                extras.Put(Constants.ExtraKeys.SelectedNames, _selectedEquipmentNames);
            }
            _navigationService.Present(Id, Screen.EquipmentChooser, extras);
        }

        /// <summary>
        /// Limits the date picker to a range. Both pickers default to the first day of the shown
        /// week through its last day or today, whichever is earlier.
        /// </summary>
        private void ShowDatePicker(int tag)
        {
            // Extras to be parsed in DatePickerViewModel
            Extras datePickerExtras = Extras.Empty;
            datePickerExtras.Put("tag", tag);

            DateTime firstDayOfWeek = DateTime.SpecifyKind(_extras.GetDateTime(Constants.ExtraKeys.FirstDayOfWeek), DateTimeKind.Unspecified);
            DateTime lastDayOfWeek  = firstDayOfWeek.AddDays(6);

            // Defaults
            DateTime minDate        = firstDayOfWeek;
            DateTime maxDate        = lastDayOfWeek.Date > DateTime.Today.Date ? DateTime.Today.Date : lastDayOfWeek.Date;

            if (tag == START)
            {
                // Start Date Picker

                if (_selectedStartDate != null)
                {
                    datePickerExtras.Put(Constants.ExtraKeys.selectedDate, ((DateTime)_selectedStartDate).Date);
                }

            }
            else
            {
                // Stop Date Picker

                if (_selectedStopDate != null)
                {
                    datePickerExtras.Put(Constants.ExtraKeys.selectedDate, ((DateTime)_selectedStopDate).Date);
                }

                // Once a start date and time are set, the stop range begins at the start date and
                // extends MaxTimeSpan hours past the start. For example, a 22:00 start with a
                // 16-hour limit reaches 14:00 the next day.
                if (_selectedStartDate != null && _selectedStartTime != null)
                {
                    minDate = (DateTime)_selectedStartDate;

                    maxDate = ((DateTime)_selectedStartDate).Add((TimeSpan)_selectedStartTime).AddHours(_appPrefsService.MaxTimeSpan);
                    // If that limit falls past the week's last day and the next week is
                    // unavailable, the stop range shrinks to the start date alone.
                    if (maxDate.Date > lastDayOfWeek.Date && !_isNextWeekAvailable)
                    {
                        maxDate = (DateTime)_selectedStartDate;
                    }
                }
            }

            // Only the date parts of the bounds are passed, so the picker limits whole days, not
            // times.
            datePickerExtras.Put(Constants.ExtraKeys.StartDateRange, minDate.Date);
            datePickerExtras.Put(Constants.ExtraKeys.StopDateRange, maxDate.Date);

            _navigationService.Present(Id, Screen.DatePicker, datePickerExtras);
        }

        private void ShowTimePicker(int tag)
        {
            // Extras to be parsed in TimePickerViewModel
            Extras timePickerExtras = new Extras();
            timePickerExtras.Put("tag", tag);

            // The picker is given only a time of day, so it is added to a fixed base date to form
            // the DateTime the picker expects; with nothing chosen, no preset is passed.
            if (tag.Equals(START))
            {
                if (_selectedStartTime != null)
                {
                    // Alert: Middle parameter value is necessary if we want to show the previous time in the time picker upon reselection
                    timePickerExtras.Put(Constants.ExtraKeys.selectedDate, DateTime.SpecifyKind(DateTime.Parse("1970-01-01").Add((TimeSpan)_selectedStartTime), DateTimeKind.Unspecified));
                }
            }
            else
            {
                if (_selectedStopTime != null)
                {
                    timePickerExtras.Put(Constants.ExtraKeys.selectedDate, DateTime.SpecifyKind(DateTime.Parse("1970-01-01").Add((TimeSpan)_selectedStopTime), DateTimeKind.Unspecified));
                }
            }

            _navigationService.Present(Id, Screen.TimePicker, timePickerExtras);
        }

        /// <summary>
        /// Validates the span and sets ErrorText and WarningText as a side effect; the result is
        /// the span part of IsValidForSave. With a 24-hour MaxTimeSpan and a 12-hour
        /// MaxContiguousTimeBlock, 08:00 to 22:00 is 14 hours and gives a warning but passes. 08:00
        /// to 10:00 the next day is 26 hours and fails.
        /// </summary>
        private bool UpdateWarningsAndErrors()
        {
            if (_selectedStartDate != null && _selectedStopDate != null && _selectedStartTime != null && _selectedStopTime != null && ClockOutOn)
            {
                DateTime startDate      = ((DateTime)_selectedStartDate).Add((TimeSpan)_selectedStartTime);
                DateTime endDate        = ((DateTime)_selectedStopDate).Add((TimeSpan)_selectedStopTime);
                TimeSpan totalDeltaTime = endDate - startDate;

                // A stop equal to or before the start fails, even for meal breaks.
                if (totalDeltaTime.TotalHours <= 0)
                {
                    ErrorText   = L("You've entered an invalid time");
                    WarningText = string.Empty;
                    return false;
                }
                else
                {
                    // Meal breaks skip both hour limits; only the positive-span check above
                    // applies to them.
                    if (!IsMealBreak)
                    {
                        int maxTimeHours             = _appPrefsService.MaxTimeSpan;
                        int maxContiguousTimeBlock   = _appPrefsService.MaxContiguousTimeBlock;

                        if (totalDeltaTime.TotalHours > maxTimeHours)
                        {
                            ErrorText = L("Time span cannot be greater than {0} hours", maxTimeHours);
                            WarningText = string.Empty;
                            return false;
                        }
                        else if (totalDeltaTime.TotalHours > maxContiguousTimeBlock)
                        {
                            ErrorText = string.Empty;
                            WarningText = L("Time span is greater than {0} hours", maxContiguousTimeBlock);
                            return true;
                        }
                    }
                }
            }
            else if( (!ClockOutOn && (_selectedStartDate == null || _selectedStartTime == null)) ||
                     (ClockOutOn && (_selectedStopDate == null || _selectedStopTime == null)))
            {
                ErrorText   = string.Empty;
                WarningText = string.Empty;
                return false;
            }

            // Reached when the span is within limits, or when the start is complete and the toggle
            // is off.
            ErrorText   = string.Empty;
            WarningText = string.Empty;
            return true;
        }

        /// <summary>
        /// Save needs a location, a cost code and a valid span. Calling UpdateWarningsAndErrors
        /// here also refreshes the warning and error texts each time.
        /// </summary>
        private bool IsValidForSave()
        {
            bool hasLocation       = _selectedLocationId   != Guid.Empty;
            bool hasCostCode       = _selectedCostCodeId   != Guid.Empty;
            bool hasValidStartStop = UpdateWarningsAndErrors();
            if (hasLocation && hasCostCode && hasValidStartStop)
            {
                return true;
            }

            // An edit that changed only the stop can be saved with a valid span even when location
            // or cost code is missing.
            if (!AnyPunchInFieldChanged && AnyPunchOutFieldChanged && hasValidStartStop)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the offline snackbar unless told not to, so callers only need to stop when it
        /// returns false.
        /// </summary>
        private bool HasConnectivity(bool displayAlert = true)
        {
            bool hasConnectivity = _connectivityService.HasConnectivity;
            if (displayAlert && !hasConnectivity)
            {
                _navigationService.ShowSnackbar(OfflineText);
            }

            return hasConnectivity;
        }

        /// <summary>
        /// Treats null as an empty list, and compares order-insensitively: equal counts, and every
        /// item of the first is found in the second.
        /// </summary>
        private bool AreListsSame(IList<Guid> list1, IList<Guid> list2)
        {
            if (list1 == null)
            {
                list1 = new List<Guid>();
            }

            if (list2 == null)
            {
                list2 = new List<Guid>();
            }

            if (list1.Count != list2.Count)
            {
                return false;
            }

            foreach (Guid item in list1)
            {
                if (!list2.Contains(item))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares only the date parts. Two nulls count as unchanged, and one null against one
        /// value counts as changed.
        /// </summary>
        private static bool AreDatesDifferent(DateTime? original, DateTime? newDate)
        {
            if(!original.HasValue && !newDate.HasValue)
            {
                return false;
            }

            if(original.HasValue ^ newDate.HasValue)
            {
                // ^ is an xor, so this condition will be hit when original is null and newDate is not, OR original is not null and newDate is.
                return true;
            }

            return !original.Value.Date.Equals((newDate.Value.Date));
        }

        /// <summary>
        /// Same null rules as AreDatesDifferent, but the values are compared as whole TimeSpans.
        /// </summary>
        private static bool AreTimeSpansDifferent(TimeSpan? original, TimeSpan? newTime)
        {
            if (!original.HasValue && !newTime.HasValue)
            {
                return false;
            }

            if (original.HasValue ^ newTime.HasValue)
            {
                // ^ is an xor, so this condition will be hit when original is null and newTime is not, OR original is not null and newTime is.
                return true;
            }

            return !original.Value.Equals(newTime);
        }
    }
}
