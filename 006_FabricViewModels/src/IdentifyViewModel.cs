/*
 * Drives the JobClock identify screen. An Identify tap runs Bluetooth and permission checks, then
 * presents the identifying screen, whose dismissal extras become an identify message, a battery
 * message and the clock's serial. When the returned extras carry no location name, the Assign
 * button appears and presents a location chooser. The chooser's dismissal is forwarded as an
 * assign command notification carrying this view model's Id and the chosen location's id and name.
 * The location keys defined here have the same values as the location keys IdentifyingViewModel
 * writes into its extras.
 */
using System;
using System.Collections.Generic;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.JobClock.Connecting;
using Fabric.Services;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    public class IdentifyViewModel : BaseViewModel
    {
        #region Constrants

        /// <summary>
        /// Send a command towards the parent view model
        /// </summary>
        public const string AssignCommandName = "COMMAND_ASSIGN";

        /// <summary>
        /// Within the COMMAND_ASSIGN command, the location ID key (value is a Guid)
        /// </summary>
        public const string AssignCommandArgLocationIdKey = "locationId";

        /// <summary>
        /// Within the COMMAND_ASSIGN command, the location name key (value is a string)
        /// </summary>
        public const string AssignCommandArgLocationNameKey = "locationName";

        #endregion

        #region Variables

        private readonly IAnalyticsService _analyticsService;
        /// <summary>
        /// Built in the constructor from the Bluetooth service and used only for the availability
        /// and on-state checks.
        /// </summary>
        private readonly IConnector _connector;
        private readonly INotificationService _notificationService;
        private readonly IPermissionService _permissionService;
        private string _identifyMessage;
        private string _batteryMessage;
        private bool _isAssignVisible;
        private string _identityButtonText;
        private string _assignButtonText;
        #endregion

        #region Commands

        public RelayCommand IdentifyCommand { get; private set; }

        public RelayCommand AssignCommand { get; private set; }
        #endregion


        #region Properties

        public string IdentifyMessage
        {
            get { return _identifyMessage; }
            set { this.RaiseAndSetIfChanged(ref _identifyMessage, value); }
        }

        public string BatteryMessage
        {
            get { return _batteryMessage; }
            set { this.RaiseAndSetIfChanged(ref _batteryMessage, value); }
        }

        public bool IsAssignVisible
        {
            get { return _isAssignVisible; }
            set { this.RaiseAndSetIfChanged(ref _isAssignVisible, value); }
        }

        public string IdentityButtonText
        {
            get { return _identityButtonText; }
            set { this.RaiseAndSetIfChanged(ref _identityButtonText, value); }
        }

        public string AssignButonText
        {
            get { return _assignButtonText; }
            set { this.RaiseAndSetIfChanged(ref _assignButtonText, value); }
        }

        /// <summary>
        /// Set from the last "ok" result and cleared at the start of every identifying dismissal,
        /// so it is null after a failed or cancelled read.
        /// </summary>
        public string JobClockSerial { get; private set; }

        #endregion

        public IdentifyViewModel(IAnalyticsService analyticsService, IBluetoothLE bluetoothLE,
            ILocalizationService localizationService, INotificationService notificationService,
            IPermissionService permissionService, ISessionService sessionService)
            : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _notificationService = notificationService;
            _permissionService = permissionService;

            _connector = new Connector(bluetoothLE);
            IdentifyCommand = new RelayCommand(this.Identify);
            AssignCommand = new RelayCommand(this.Assign);
            Title = this.L("Identify");
            IdentityButtonText = this.L("Identify");
            AssignButonText = this.L("Assign");
        }

        #region BaseViewModel overrides & life-cycle stuff

        public override void Bind()
        {
            base.Bind();

            _analyticsService.Show(AnalyticsService.Feature.JobClockIdentify);
        }

        public override void ScreenDismissed(Screen screen, string extras)
        {
            // Calls the base first, then routes by which child screen closed. Dismissals of other
            // screens change nothing here.
            base.ScreenDismissed(screen, extras);

            switch (screen)
            {
                case Screen.JobClockIdentifying:
                    IdentifyingScreenDismissed(new Extras(extras));
                    break;
                case Screen.JobClockIdentificationLocationChooser:
                    LocationChooserScreenDismissed(new Extras(extras));
                    break;
            }
        }
        #endregion

        #region Dependent Screen Presenters

        private void IdentifyingScreenDismissed(Extras extras)
        {

            // Clearing first means notFound, fail, cancel or unrecognised results leave no stale
            // serial, messages or Assign button.
            IdentifyMessage = null;
            BatteryMessage = null;
            JobClockSerial = null;
            IsAssignVisible = false;

            switch (extras.GetString("result"))
            {
                case "ok":
                    var jobClockBattery = this.L("OK");

                    // Uses the same threshold as the collect screen: below 2.75 is Low. For
                    // example, 2.74 gives Low and 3.0 gives OK.
                    if (extras.GetDouble("jobClockBattery") < 2.75)
                    {
                        jobClockBattery = this.L("Low");
                    }

                    JobClockSerial = extras.GetString("jobClockSerial");

                    // The identifying screen only adds the location name when it found a clock
                    // record. A missing name therefore means unassigned, and that is the only case
                    // that shows the Assign button.
                    if (extras.HasExtra(AssignCommandArgLocationNameKey))
                    {
                        var locationName = extras.GetString(AssignCommandArgLocationNameKey);
                        IdentifyMessage = this.L("This JobClock ({0}) is assigned to {1}", JobClockSerial,
                            locationName);
                    }
                    else
                    {
                        IdentifyMessage = this.L("This JobClock ({0}) is not assigned to a location",
                            JobClockSerial);
                        IsAssignVisible = true;
                    }

                    // Set for every "ok" result, whether or not the clock has a location.
                    BatteryMessage = this.L("Battery is {0}", jobClockBattery);
                    _analyticsService.Success(AnalyticsService.Feature.JobClockIdentify,
                        AnalyticsService.Property.IdentifyJobClock);
                    break;
                case "notFound":
                    IdentifyMessage = this.L("No JobClocks found");
                    _analyticsService.Failure(AnalyticsService.Feature.JobClockIdentify,
                        AnalyticsService.Property.IdentifyJobClock);
                    break;
                case "fail":
                    IdentifyMessage = this.L("There was a problem reading the JobClock");
                    _analyticsService.Failure(AnalyticsService.Feature.JobClockIdentify,
                        AnalyticsService.Property.IdentifyJobClock);
                    break;
                // Cancel leaves the cleared state and records no analytics outcome.
                case "cancel":
                    // do nothing
                    break;
            }
        }

        private void LocationChooserScreenDismissed(Extras extras)
        {
            // Reads the chosen location from the chooser's extras using the same keys the assign
            // command carries onward.
            var locationId = extras.GetGuid(AssignCommandArgLocationIdKey);
            var locationName = extras.GetString(AssignCommandArgLocationNameKey);

            // The assignment is not performed here. The notification carries the action, this view
            // model's Id, the location id as text and the location name, for whatever handles
            // "command" notifications.
            _notificationService.Notify("command",
                new Dictionary<string, string>()
                {
                    { "viewModelId", Id.ToString() },
                    { "action", AssignCommandName },
                    { AssignCommandArgLocationIdKey, locationId.ToString() },
                    { AssignCommandArgLocationNameKey, locationName }
                });

            // this completes the task that we opened with 'Tap Button Identify JobClock'
            _analyticsService.Complete(AnalyticsService.Feature.JobClockIdentify,
                AnalyticsService.Property.IdentifiedLocation);
        }

        #endregion

        #region Implementations service functions

        private void Identify()
        {
            _analyticsService.Tap(AnalyticsService.Feature.JobClockIdentify,
                AnalyticsService.Property.ButtonIdentifyJobClock);

            // On failure, InitialChecks has already set IdentifyMessage, so nothing is presented.
            if (this.InitialChecks())
            {
                _navigationService.Present(Id, Screen.JobClockIdentifying, Extras.Empty);
            }
        }

        private void Assign()
        {
            _analyticsService.Tap(AnalyticsService.Feature.JobClockIdentify,
                AnalyticsService.Property.ButtonIdentifyJobClockAssign);

            // The chooser's result comes back through ScreenDismissed into
            // LocationChooserScreenDismissed.
            _navigationService.Present(Id, Screen.JobClockIdentificationLocationChooser, Extras.Empty);
        }

        /// <summary>
        /// Runs the same Bluetooth and permission checks, in the same order, as the collect screen
        /// but without the network time check. The first failure sets IdentifyMessage and returns
        /// false.
        /// </summary>
        private bool InitialChecks()
        {
            if (_connector.IsAvailable == false)
            {
                IdentifyMessage = this.L("This device doesn't have Bluetooth");
                return false;
            }

            if (!_connector.IsOn)
            {
                IdentifyMessage = this.L("Turn on Bluetooth to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Location))
            {
                IdentifyMessage = this.L("Turn on the Location permission for this app to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Bluetooth))
            {
                IdentifyMessage = this.L("Turn on the Bluetooth permission for this app to connect to a JobClock");
                return false;
            }

            return true;
        }

        #endregion
    }
}
