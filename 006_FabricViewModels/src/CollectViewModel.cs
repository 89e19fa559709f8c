/*
 * Drives the JobClock collect screen. A Collect tap runs connectivity, clock, Bluetooth and
 * permission checks. If they all pass, it presents the collecting screen, and that screen's
 * dismissal extras become the collect, battery and sync messages. A successful result also stores
 * the session id so Details can open that session. Sync sends a command notification. The
 * subscription made in Bind refreshes the unsent-collection count whenever the subscribed
 * notification arrives, until Unbind removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Base;
using Fabric.JobClock.Commanding;
using Fabric.JobClock.Connecting;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.JobClock;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    public class CollectViewModel : BaseViewModel
    {
        #region Variables

        private string _collectMessage;
        private string _batteryMessage;
        private string _syncMessage;
        private bool _isDetailsVisible;

        private string _CollectButtonText;
        private string _DetailsButtonText;
        private string _syncButtonText;

        private readonly IAnalyticsService _analyticsService;
        private readonly IConnector _connector;
        private readonly IJobClockSessionLocalDataProvider _jobClockSessionLocalDataProvider;
        private readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        private readonly INotificationService _notificationService;
        private readonly IPermissionService _permissionService;
        private readonly INativeDataService _nativeDataService;
        private readonly IConnectivityService _connectivityService;

        /// <summary>
        /// Subscription handle returned in Bind. Unbind passes it back so the handler stops
        /// updating this view model.
        /// </summary>
        private Guid _token;
        /// <summary>
        /// Session id from the latest successful collect. It keeps its default value until an "ok"
        /// result sets it, and the Details button is only made visible at that same point.
        /// </summary>
        private Guid _lastSessionId;
        #endregion

        #region Commands

        public RelayCommand CollectCommand { get; private set; }

        public RelayCommand DetailsCommand { get; private set; }

        public RelayCommand SyncCommand { get; private set; }

        #endregion

        public string CollectMessage
        {
            get { return _collectMessage; }
            set { this.RaiseAndSetIfChanged(ref _collectMessage, value); }
        }

        public string BatteryMessage
        {
            get { return _batteryMessage; }
            set { this.RaiseAndSetIfChanged(ref _batteryMessage, value); }
        }

        public string SyncMessage
        {
            get { return _syncMessage; }
            set { this.RaiseAndSetIfChanged(ref _syncMessage, value); }
        }

        public bool IsDetailsVisible
        {
            get { return _isDetailsVisible; }
            set { this.RaiseAndSetIfChanged(ref _isDetailsVisible, value); }
        }

        public string CollectButtonText
        {
            get { return _CollectButtonText; }
            set { this.RaiseAndSetIfChanged(ref _CollectButtonText, value); }
        }

        public string DetailsButtonText
        {
            get { return _DetailsButtonText; }
            set { this.RaiseAndSetIfChanged(ref _DetailsButtonText, value); }
        }

        public string SyncButtonText
        {
            get { return _syncButtonText; }
            set { this.RaiseAndSetIfChanged(ref _syncButtonText, value); }
        }

        /// <summary>
        /// Starts true so the button is usable before any tap. Collect turns it off only while its
        /// checks run.
        /// </summary>
        private bool _collectButtonEnabled = true;
        public bool CollectButtonEnabled
        {
            get { return _collectButtonEnabled; }
            set { this.RaiseAndSetIfChanged(ref _collectButtonEnabled, value); }
        }

        public CollectViewModel(
            IAnalyticsService analyticsService,
            Fabric.BluetoothLE.Core.Contracts.IBluetoothLE bluetoothLE,
            IJobClockSessionLocalDataProvider jobClockSessionLocalDataProvider,
            IJobClockLocalDataProvider jobClockLocalDataProvider,
            ILocalizationService localizationService,
            INotificationService notificationService,
            IPermissionService permissionService,
            ISessionService sessionService,
            INativeDataService nativeDataService,
            IConnectivityService connectivityService)
            : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _jobClockSessionLocalDataProvider = jobClockSessionLocalDataProvider;
            _jobClockLocalDataProvider = jobClockLocalDataProvider;
            _notificationService = notificationService;
            _permissionService = permissionService;
            _nativeDataService = nativeDataService;
            _connectivityService = connectivityService;

            // Each view model builds its own Connector over the Bluetooth service it is given. The
            // availability and on-state checks below read this connector.
            _connector = new Connector(bluetoothLE);
            CollectCommand = new RelayCommand(this.Collect);
            DetailsCommand = new RelayCommand(this.Details);
            SyncCommand = new RelayCommand(this.Sync);
            Title = this.L("Collect");
            CollectButtonText = this.L("Collect");
            DetailsButtonText = this.L("Details");
            SyncButtonText = this.L("Sync");
        }

        #region BaseViewModel overrides & life-cycle stuff

        public override void Bind()
        {
            base.Bind();

            _analyticsService.Show(AnalyticsService.Feature.JobClockCollect);
            // The handler ignores the notification payload and recomputes the message from the
            // local session store, so any arrival refreshes the unsent count.
            _token = _notificationService.Subscribe("com.mitato.mobile.net.Synchronizer.COMPLETE",
                (Dictionary<string, string> data) => SyncMessage = GetSyncMessage());
        }

        public override void Unbind()
        {
            base.Unbind();

            // Pairs with Bind. Without it, the handler registered there would keep writing
            // SyncMessage after the screen is unbound.
            _notificationService.Unsubscribe(_token);
        }

        public override void InitialUpdate()
        {
            // Sets the sync text before any collect happens, so the screen opens with the current
            // unsent count.
            SyncMessage = this.GetSyncMessage();

            // Started when the screen first updates, ahead of any Collect tap.
            _connector.WarmUp();
        }

        public override void ScreenDismissed(Screen screen, string extras)
        {
            // Dismissals of any other screen fall through and change nothing here.
            if (screen == Screen.JobClockCollecting)
            {
                CollectingScreenDismissed(new Extras(extras));
                return;
            }
        }
        #endregion

        #region Dependent screen presenters

        private void CollectingScreenDismissed(Extras extras)
        {
            // Clearing first means a notFound, fail, cancel or unrecognised result never leaves
            // the previous collection's text or Details button on screen. SyncMessage is not
            // cleared here.
            CollectMessage = null;
            BatteryMessage = null;
            IsDetailsVisible = false;

            switch (extras.GetString("result"))
            {
                case "ok":
                    var jobClockBattery = this.L("OK");

                    // A reading below 2.75 reports Low and anything else reports OK. For example,
                    // 2.6 gives "Battery is Low" and 2.75 gives "Battery is OK".
                    if (extras.GetDouble("jobClockBattery") < 2.75)
                    {
                        jobClockBattery = this.L("Low");
                    }

                    var jobClockSerial = extras.GetString("jobClockSerial");

                    var timestamp = extras.GetDateTime("timestamp");

                    var recordCount = extras.GetInt("recordCount");
                    // Looks up the clock by serial using the collection's timestamp rather than
                    // the current time, and takes the first match. Its location name is then shown
                    // next to the serial.
                    var jobClock = _jobClockLocalDataProvider
                        .FindBySerialIfIssuedBefore(jobClockSerial, timestamp)
                        .FirstOrDefault();
                    // Singular only for exactly one record: 1 gives "record", while 0 or 5 give
                    // "records".
                    var collectedRecords = recordCount == 1 ? this.L("record") : this.L("records");

                    // With no matching clock record, the message names only the serial. Otherwise
                    // the location name comes first and the serial follows in parentheses.
                    if (jobClock == null)
                    {
                        CollectMessage = this.L("Collected {0} time {1} from {2}", recordCount, collectedRecords,
                            jobClockSerial);
                    }
                    else
                    {
                        CollectMessage = this.L("Collected {0} time {1} from {2} ({3})", recordCount, collectedRecords,
                            jobClock.LocationName, jobClockSerial);
                    }

                    BatteryMessage = this.L("Battery is {0}", jobClockBattery);
                    // Refreshed here so the unsent count reflects the local session store right
                    // after this collection.
                    SyncMessage = this.GetSyncMessage();
                    IsDetailsVisible = true;
                    // Kept for Details, which hands it to the details screen.
                    _lastSessionId = extras.GetGuid("sessionId");
                    _analyticsService.Success(AnalyticsService.Feature.JobClockCollect,
                        AnalyticsService.Property.CollectJobClock);
                    break;
                case "notFound":
                    CollectMessage = this.L("No JobClocks found");
                    _analyticsService.Failure(AnalyticsService.Feature.JobClockCollect,
                        AnalyticsService.Property.CollectJobClock);
                    break;
                case "fail":
                    CollectMessage = this.L("There was a problem reading the JobClock");
                    _analyticsService.Failure(AnalyticsService.Feature.JobClockCollect,
                        AnalyticsService.Property.CollectJobClock);
                    break;
                // A cancelled read leaves only the cleared state from above and records no
                // analytics outcome.
                case "cancel":
                    // do nothing
                    break;
            }
        }
        #endregion

        #region Implementation Service Functions

        private async void Collect()
        {
            _analyticsService.Tap(AnalyticsService.Feature.JobClockCollect,
                AnalyticsService.Property.ButtonCollectJobClock);

            // Disabled while the async checks run, so repeated taps cannot start a second check
            // meanwhile. It is re-enabled whatever the checks return.
            CollectButtonEnabled = false;

            // On failure, InitialChecksAsync has already set CollectMessage, so no screen is
            // presented and that message explains why.
            if (await this.InitialChecksAsync())
            {
                _navigationService.Present(Id, Screen.JobClockCollecting, Extras.Empty);
            }

            CollectButtonEnabled = true;

        }

        private void Details()
        {
            _analyticsService.Tap(AnalyticsService.Feature.JobClockCollect,
                AnalyticsService.Property.ButtonJobClockCollectDetails);

            // Passes the session id stored by the last successful collect.
            _navigationService.Present(Id, Screen.JobClockCollectionDetails,
                Extras.Create("sessionId", _lastSessionId));
        }

        private void Sync()
        {
            // Does no syncing itself. It broadcasts a "command" notification tagged with this view
            // model's Id, and the refreshed count arrives through the subscription made in Bind.
            _notificationService.Notify("command",
                new Dictionary<string, string>()
                {
                    { "action", "sync" },
                    { "viewModelId", Id.ToString() }
                });
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets CollectMessage and returns
        /// false. The order is: time against network, Bluetooth hardware, Bluetooth on, Location
        /// permission, Bluetooth permission.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> InitialChecksAsync()
        {
            // Without connectivity the flag stays false and the time comparison is skipped, so an
            // offline device goes straight to the Bluetooth checks.
            bool isTimeFine = _connectivityService.HasConnectivity;
            if (isTimeFine)
            {
                // The flag ends true only when the device is online and CompareNetworkTimeAsync(5)
                // returns false. That case alone blocks collection with the time message below.
                isTimeFine = !await _nativeDataService.CompareNetworkTimeAsync(5);
            }

            if (isTimeFine)
            {
                CollectMessage =
                    this.L(
                        "Your device time does not match the network time. Please update your device time before collecting");
                return false;
            }

            if (_connector.IsAvailable == false)
            {
                CollectMessage = this.L("This device doesn't have Bluetooth");
                return false;
            }

            if (!_connector.IsOn)
            {
                CollectMessage = this.L("Turn on Bluetooth to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Location))
            {
                CollectMessage = this.L("Turn on the Location permission for this app to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Bluetooth))
            {
                CollectMessage = this.L("Turn on the Bluetooth permission for this app to connect to a JobClock");
                return false;
            }

            return true;
        }
        #endregion

        #region Helpers

        private string GetSyncMessage()
        {
            // Counts sessions in the local store not yet marked as sent.
            var count = _jobClockSessionLocalDataProvider.Get().Count(x => !x.IsSent);

            // For example, 0 gives "All collections sent", 1 gives "1 collection to send" and 4
            // gives "4 collections to send".
            switch (count)
            {
                case 0:
                    return this.L("All collections sent");
                case 1:
                    return this.L("1 collection to send");
                default:
                    return this.L("{0} collections to send", count);
            }
        }
        #endregion
    }
}
