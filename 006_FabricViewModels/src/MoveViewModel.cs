/*
 * Drives a four-panel wizard that moves a JobClock from the location it reports to a newly chosen
 * one. Visibility flags select which panel shows, and the step commands flip them in pairs:
 * identify, then assign, then verify, then confirm, with back commands stepping one panel earlier.
 * Two child screens feed state back through ScreenDismissed: the Identify screen supplies the
 * serial and source location, and the location chooser supplies the destination. Verifying posts a
 * command notification carrying the serial and destination id, and both cancel and the final OK
 * dismiss the screen.
 */
using System;
using System.Collections.Generic;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.JobClock.Connecting;
using ReactiveUI;

namespace Fabric.ViewModels
{
    /// <summary>
    ///    View model for the Move screen.
    /// </summary>
    /// <remarks>
    ///    This view uses a 4-step process since there is branching in the steps.
    /// </remarks>
    public class MoveViewModel : BaseViewModel
    {
        /// <summary>
        ///    Global notification constants.
        /// </summary>
        public const string SCREEN_LOCATION_CHOOSER = "LocationChooser";
        
        /// <summary>
        /// Name of the action posted in the command notification when the move is confirmed.
        /// </summary>
        public const string MoveCommandName        = "COMMAND_PERFORM_MOVE";
        /// <summary>
        /// Extras key read from both child screens' results for a location id, and reused as the
        /// destination key in the command notification.
        /// </summary>
        public const string MoveCommandArgLocationIdKey   = "locationId";
        /// <summary>
        /// Key for the JobClock serial, read from the Identify screen's result and written into the
        /// command notification.
        /// </summary>
        public const string MoveCommandArgSerialKey        = "jobClockSerial";
        
        private readonly IAnalyticsService        _analyticsService;
        /// <summary>
        /// Built in the constructor over the Bluetooth LE service, and used here only to check
        /// Bluetooth availability and power state before identifying.
        /// </summary>
        private readonly IConnector               _connector;
        private readonly IDateTimeService         _dateTimeService;
        private readonly INotificationService     _notificationService;
        private readonly IPermissionService       _permissionService;

        /// <summary>
        ///    The data bound commands.
        /// </summary>
        public RelayCommand IdentifyCommand     { get; private set; }
        public RelayCommand IdentifyCancelCommand     { get; private set; }
        public RelayCommand IdentifyNextCommand { get; private set; }
        public RelayCommand AssignCommand       { get; private set; }
        public RelayCommand AssignNextCommand   { get; private set; }
        public RelayCommand AssignBackCommand   { get; private set; }
        public RelayCommand VerifyNextCommand   { get; private set; }
        public RelayCommand VerifyBackCommand   { get; private set; }
        public RelayCommand ConfirmDoneCommand  { get; private set; }
        public RelayCommand ConfirmCommand      { get; private set; }
        
        /// <summary>
        ///    Data bound properties.
        /// </summary>
        private bool                  _isIdentifyVisible;
        /// <summary>
        /// Each step command clears one panel flag and sets another, and the constructor starts
        /// with this one, so only one panel is visible at a time.
        /// </summary>
        public  bool                  IsIdentifyVisible
        {
            get => _isIdentifyVisible;
            set => this.RaiseAndSetIfChanged(ref _isIdentifyVisible, value);
        }

        /// <summary>
        /// Status text for the Identify panel. It is written by the identify result handler, by the
        /// pre-connection checks and by the next-step guard.
        /// </summary>
        private string                _identifyMessage;
        public  string                IdentifyMessage
        {
            get => _identifyMessage;
            set => this.RaiseAndSetIfChanged(ref _identifyMessage, value);
        }

        private string                _identifyBatteryMessage;
        public  string                IdentifyBatteryMessage
        {
            get => _identifyBatteryMessage;
            set => this.RaiseAndSetIfChanged(ref _identifyBatteryMessage, value);
        }

        private bool                  _isAssignVisible;
        public  bool                  IsAssignVisible
        {
            get => _isAssignVisible;
            set => this.RaiseAndSetIfChanged(ref _isAssignVisible, value);
        }

        /// <summary>
        /// Shows either the chosen destination name or a prompt to choose one.
        /// </summary>
        private string                _assignMessage;
        public  string                AssignMessage
        {
            get => _assignMessage;
            set => this.RaiseAndSetIfChanged(ref _assignMessage, value);
        }

        private bool                  _isVerifyVisible;
        public  bool                  IsVerifyVisible
        {
            get => _isVerifyVisible;
            set => this.RaiseAndSetIfChanged(ref _isVerifyVisible, value);
        }

        /// <summary>
        /// VerifyDate and VerifyTime are display strings taken from the current time when the
        /// verify panel opens.
        /// </summary>
        private string                _verifyDate;
        public  string                VerifyDate
        {
            get => _verifyDate;
            set => this.RaiseAndSetIfChanged(ref _verifyDate, value);
        }

        private string                _verifyTime;
        public  string                VerifyTime
        {
            get => _verifyTime;
            set => this.RaiseAndSetIfChanged(ref _verifyTime, value);
        }

        private string                _verifyMessage;
        public  string                VerifyMessage
        {
            get => _verifyMessage;
            set => this.RaiseAndSetIfChanged(ref _verifyMessage, value);
        }

        private bool                  _isConfirmVisible;
        public  bool                  IsConfirmVisible
        {
            get => _isConfirmVisible;
            set => this.RaiseAndSetIfChanged(ref _isConfirmVisible, value);
        }

        private string                _confirmMessage;
        public  string                ConfirmMessage
        {
            get => _confirmMessage;
            set => this.RaiseAndSetIfChanged(ref _confirmMessage, value);
        }
        
        private string                _identifyButtonText;
        public  string                IdentifyButtonText
        {
            get => _identifyButtonText;
            set => this.RaiseAndSetIfChanged(ref _identifyButtonText, value);
        }

        private string                _identifyCancelButtonText;
        public  string                IdentifyCancelButtonText
        {
            get => _identifyCancelButtonText;
            set => this.RaiseAndSetIfChanged(ref _identifyCancelButtonText, value);
        }

        private string                _identifyNextButtonText;
        public  string                IdentifyNextButtonText
        {
            get => _identifyNextButtonText;
            set => this.RaiseAndSetIfChanged(ref _identifyNextButtonText, value);
        }

        private string                _assignButtonText;
        public  string                AssignButtonText
        {
            get => _assignButtonText;
            set => this.RaiseAndSetIfChanged(ref _assignButtonText, value);
        }

        private string                _assignBackButtonText;
        public  string                AssignBackButtonText
        {
            get => _assignBackButtonText;
            set => this.RaiseAndSetIfChanged(ref _assignBackButtonText, value);
        }

        private string                _assignNextButtonText;
        public  string                AssignNextButtonText
        {
            get => _assignNextButtonText;
            set => this.RaiseAndSetIfChanged(ref _assignNextButtonText, value);
        }

        private string                _verifyBackButtonText;
        public  string                VerifyBackButtonText
        {
            get => _verifyBackButtonText;
            set => this.RaiseAndSetIfChanged(ref _verifyBackButtonText, value);
        }

        private string                _verifyNextButtonText;
        public  string                VerifyNextButtonText
        {
            get => _verifyNextButtonText;
            set => this.RaiseAndSetIfChanged(ref _verifyNextButtonText, value);
        }

        private string                _confirmDoneButtonText;
        public  string                ConfirmDoneButtonText
        {
            get => _confirmDoneButtonText;
            set => this.RaiseAndSetIfChanged(ref _confirmDoneButtonText, value);
        }

        private string                _stepOneText;
        public  string                StepOneText
        {
            get => _stepOneText;
            set => this.RaiseAndSetIfChanged(ref _stepOneText, value);
        }

        private string                _stepTwoText;
        public  string                StepTwoText
        {
            get => _stepTwoText;
            set => this.RaiseAndSetIfChanged(ref _stepTwoText, value);
        }

        private string                _stepThreeText;
        public  string                StepThreeText
        {
            get => _stepThreeText;
            set => this.RaiseAndSetIfChanged(ref _stepThreeText, value);
        }
        
        private string                _stepFourText;
        public  string                StepFourText
        {
            get => _stepFourText;
            set => this.RaiseAndSetIfChanged(ref _stepFourText, value);
        }

        /// <summary>
        /// Move state shared across the steps. The serial and source come from the Identify screen,
        /// the destination comes from the location chooser, and Confirm reads the serial and
        /// destination id. Guid.Empty in either id means that step has not been completed.
        /// </summary>
        private string _jobClockSerial;
        private Guid _fromLocationId;
        private string _fromLocationName;
        private Guid _toLocationId;
        private string _toLocationName;

        /// <summary>
        ///    Constructor
        /// </summary>
        public MoveViewModel(IAnalyticsService       analyticsService,
                             IBluetoothLE            bluetoothLE,
                             IDateTimeService        dateTimeService,
                             ILocalizationService    localizationService,
                             INotificationService    notificationService,
                             IPermissionService      permissionService,
                             ISessionService         sessionService)
            : base(localizationService, sessionService)
        {
            _analyticsService   = analyticsService;
            _dateTimeService    = dateTimeService;
            _notificationService = notificationService;
            _permissionService  = permissionService;
            
            // The connector is created here over the given Bluetooth LE service rather than passed
            // in.
            _connector          = new Connector(bluetoothLE);
            
            // Each command wraps one private step method defined below.
            IdentifyCommand     = new RelayCommand(Identify);
            IdentifyNextCommand = new RelayCommand(IdentifyNext);
            IdentifyCancelCommand = new RelayCommand(IdentifyCancel);
            
            AssignCommand       = new RelayCommand(Assign);
            AssignNextCommand   = new RelayCommand(AssignNext);
            AssignBackCommand   = new RelayCommand(AssignBack);
            
            VerifyNextCommand   = new RelayCommand(VerifyNext);
            VerifyBackCommand   = new RelayCommand(VerifyBack);
            
            ConfirmDoneCommand  = new RelayCommand(ConfirmDone);
            ConfirmCommand      = new RelayCommand(Confirm);

            Title                    = L("Move JobClock");
            IdentifyButtonText       = L("Identify");
            IdentifyCancelButtonText = L("Cancel");
            IdentifyNextButtonText   = L("Next");
            AssignButtonText         = L("Choose Location");
            AssignBackButtonText     = L("Back");
            AssignNextButtonText     = L("Next");
            VerifyBackButtonText     = L("Back");
            VerifyNextButtonText     = L("Save");
            ConfirmDoneButtonText    = L("OK");
            StepOneText              = L("Step 1: Identify the JobClock to move");
            StepTwoText              = L("Step 2: Choose the new location");
            StepThreeText            = L("Step 3: Verify when the JobClock was moved");
            StepFourText             = L("Confirmation");

            // Sets the backing field directly, so the starting panel is set without raising a
            // change notification.
            _isIdentifyVisible = true;
        }

        /// <summary>
        ///    Bind the view model.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            
            // Records in analytics that the Move feature was shown, each time the view model is
            // bound.
            _analyticsService.Show(AnalyticsService.Feature.Move);
        }

        /// <summary>
        ///    Method called when a screen is dismissed.
        /// </summary>
        public override void ScreenDismissed(Screen screen, string extras)
        {
            base.ScreenDismissed(screen, extras);

            // Only the two child screens this view presents are handled, and results from any
            // other screen are ignored. The raw extras string is wrapped in an Extras object for
            // typed reads.
            switch (screen)
            {
                case Screen.Identify:
                    IdentifyingScreenDismissed(new Extras(extras));
                    break;

                case Screen.MoveLocationChooser:
                    ChooserScreenDismissed(new Extras(extras));
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        ///    The Identifying screen has been dismissed.
        /// </summary>
        private void IdentifyingScreenDismissed(Extras extras)
        {
            // Clears earlier identify results first. As a result, a notfound, fail or cancel
            // result leaves no source location, and IdentifyNext will refuse to advance.
            IdentifyMessage = null;
            IdentifyBatteryMessage = null;
            _fromLocationId = Guid.Empty;
            _fromLocationName = null;
            
            var result = extras.GetString("result");
            switch (result)
            {
                case "ok":
                    var batteryMain = L("OK");
                    // Readings below 2.75 show as the localized Low: 2.74 gives Low, while 2.75 or
                    // above gives OK.
                    if (extras.GetDouble("jobClockBattery") < 2.75) {
                        batteryMain = L("Low");
                    }

                    // The source location is taken only when the result carries a location id.
                    // Without one, _fromLocationId stays Guid.Empty from the reset above.
                    if (extras.HasExtra(MoveCommandArgLocationIdKey)) {
                        _fromLocationId = extras.GetGuid(MoveCommandArgLocationIdKey);
                        _fromLocationName = extras.GetString("locationName");
                    }
                    _jobClockSerial = extras.GetString(MoveCommandArgSerialKey);

                    // A JobClock with no assigned location gets an explanatory message instead.
                    // Because its source id is empty, the flow cannot get past step one.
                    if (_fromLocationId != Guid.Empty) {
                        IdentifyMessage = L("This JobClock ({0}) is assigned to {1}", _jobClockSerial, extras.GetString("locationName"));
                    } else {
                        IdentifyMessage = L("This JobClock ({0}) cannot be moved because it is not assigned to a location. Use the Identify feature to assign it to a location.", _jobClockSerial);
                    }
                    IdentifyBatteryMessage = L("Battery is {0}", batteryMain);

                    break;

                case "notfound":
                    IdentifyMessage = L("No JobClocks found");
                    break;

                case "fail":
                    IdentifyMessage = L("There was a problem reading the JobClock");
                    break;

                // Cancel leaves the just-cleared messages and source location as they are.
                case "cancel":
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        ///    The Location Chooser screen has been dismissed.
        /// </summary>
        private void ChooserScreenDismissed(Extras extras)
        {
            // A result without a location id keeps the previous destination and message unchanged.
            if (extras.HasExtra(MoveCommandArgLocationIdKey))
            {
                _toLocationId = extras.GetGuid(MoveCommandArgLocationIdKey);
                _toLocationName = extras.GetString("locationName");

                AssignMessage = _toLocationName;
            }
        }

        /// <summary>
        ///    Identify
        /// </summary>
        private void Identify()
        {
            // The Identify screen is presented only when every pre-connection check passes.
            // Otherwise InitialChecks has already put the reason in IdentifyMessage.
            if (InitialChecks())
            {
                _navigationService.Present(Id, Screen.Identify, Extras.Empty);
            }
        }

        /// <summary>
        ///    IdentifyNext
        /// </summary>
        private void IdentifyNext()
        {
            // Guards step one: a source location must have been identified before the assign panel
            // is shown.
            if (_fromLocationId == Guid.Empty)
            {
                IdentifyMessage = L("Identify a JobClock to continue");
                return;
            }

            IsIdentifyVisible = false;
            IsAssignVisible = true;
        }

        /// <summary>
        ///    IdentifyCancel
        /// </summary>
        private void IdentifyCancel()
        {
            Dismiss();
        }

        /// <summary>
        ///    Assign
        /// </summary>
        private void Assign()
        {
            // Presents the chooser. Its result arrives later through ScreenDismissed and
            // ChooserScreenDismissed.
            _navigationService.Present(Id, Screen.MoveLocationChooser, Extras.Empty);
        }

        /// <summary>
        ///    AssignNext
        /// </summary>
        private void AssignNext()
        {
            // Guards step two: without a destination, the user is prompted and stays on the assign
            // panel.
            if (_toLocationId == Guid.Empty)
            {
                AssignMessage = L("Choose a location to continue");
                return;
            }

            // Date and time come from the injected date-time service and are formatted with the
            // short date and short time patterns for the verify panel.
            VerifyDate    = _dateTimeService.Now.ToShortDateString();
            VerifyTime    = _dateTimeService.Now.ToShortTimeString();
            // Uses the names stored from both child screens.
            VerifyMessage = L("The JobClock will be moved from {0} to {1}", _fromLocationName, _toLocationName);

            IsAssignVisible = false;
            IsVerifyVisible = true;
        }
        
        /// <summary>
        ///    AssignBack
        /// </summary>
        private void AssignBack()
        {
            // Going back only swaps panels. Identified and chosen values are kept, so moving
            // forward again reuses them.
            IsAssignVisible = false;
            IsIdentifyVisible = true;
        }
        
        /// <summary>
        ///    VerifyNext
        /// </summary>
        private void VerifyNext()
        {
            // Runs Confirm through its command before switching panels, so the move notification
            // is posted before the confirmation panel is shown.
            ConfirmCommand.Execute(null);

            IsVerifyVisible = false;
            IsConfirmVisible = true;
        }
        
        /// <summary>
        ///    VerifyBack
        /// </summary>
        private void VerifyBack()
        {
            // Returns to the assign panel with the chosen destination still set.
            IsVerifyVisible = false;
            IsAssignVisible = true;
        }

        /// <summary>
        ///    ConfirmDone
        /// </summary>
        private void ConfirmDone()
        {
            // Closes the screen after confirmation; the move itself was already posted by Confirm.
            Dismiss();
        }
        
        /// <summary>
        ///    Confirm
        /// </summary>
        private void Confirm()
        {
            // Marks the Move feature complete in analytics before posting the command.
            _analyticsService.Complete(AnalyticsService.Feature.Move, AnalyticsService.Property.Move);

            // Posts a "command" notification whose string values carry this view model's id, the
            // move action name, the JobClock serial and the destination id formatted by
            // Guid.ToString. The same key constants used to read child screen results name the
            // serial and location entries.
            _notificationService.Notify(
                "command",
                new Dictionary<string, string>
                {
                    { "viewModelId", Id.ToString() },
                    { "action",         MoveCommandName },
                    { MoveCommandArgSerialKey,       _jobClockSerial },
                    { MoveCommandArgLocationIdKey, _toLocationId.ToString() }
                }
            );
        }
        
        /// <summary>
        ///    Perform initial checks before attemption to connect.
        /// </summary>
        /// <returns>
        ///    True if everything checks out.
        /// </returns>
        private bool InitialChecks()
        {
            // Checks run in a fixed order and stop at the first failure: hardware availability,
            // Bluetooth on, then the Location and Bluetooth permissions. Only the first failing
            // reason is shown in IdentifyMessage.
            if (!_connector.IsAvailable)
            {
                IdentifyMessage = L("This device doesn't have Bluetooth");
                return false;
            }

            if (!_connector.IsOn)
            {
                IdentifyMessage = L("Turn on Bluetooth to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Location))
            {
                IdentifyMessage = L("Turn on the Location permission for this app to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Bluetooth))
            {
                IdentifyMessage = L("Turn on the Bluetooth permission for this app to connect to a JobClock");
                return false;
            }
            
            return true;
        }
    }
}
