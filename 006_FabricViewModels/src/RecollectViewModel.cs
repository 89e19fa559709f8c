/*
 * Lets the user recollect time records from a JobClock over a chosen recent range. Recollect runs
 * the Bluetooth and permission checks, turns SelectedRange into rangeBegin and rangeEnd extras,
 * logs the chosen range to analytics and presents the Collecting screen. When that screen is
 * dismissed, its result extras become a summary message, a battery status and the session id that
 * the Details command later passes to the details screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Fabric.BluetoothLE.Core.Contracts;
using Fabric.JobClock.Connecting;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.JobClock;
using Fabric.Services.Data.UserSession;
using ReactiveUI;

namespace Fabric.ViewModels
{
    /// <summary>
    ///    View model for the Recollect screen.
    /// </summary>
    public class RecollectViewModel : BaseViewModel
    {
        private readonly IAnalyticsService        _analyticsService;
        /// <summary>
        /// Built in the constructor over the Bluetooth LE service, and used only for the
        /// pre-connection checks.
        /// </summary>
        private readonly IConnector               _connector;
        /// <summary>
        /// Looks up the collected JobClock by serial so its location name can be added to the
        /// summary.
        /// </summary>
        private readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        private readonly IDateTimeService         _dateTimeService;
        private readonly IPermissionService       _permissionService;

        /// <summary>
        ///    The data bound commands.
        /// </summary>
        public RelayCommand RecollectCommand { get; private set; }
        public RelayCommand DetailsCommand   { get; private set; }
        
        /// <summary>
        ///    Data bound properties.
        /// </summary>
        private string _collectMessage;
        public  string CollectMessage
        {
            get => _collectMessage;
            set => this.RaiseAndSetIfChanged(ref _collectMessage, value);
        }

        private string _batteryMessage;
        public  string BatteryMessage
        {
            get => _batteryMessage;
            set => this.RaiseAndSetIfChanged(ref _batteryMessage, value);
        }

        /// <summary>
        /// Index into RangeChoices; Recollect maps 0, 1 and 2 to 14, 30 and 60 days back.
        /// </summary>
        private int _selectedRange;
        public  int  SelectedRange
        {
            get => _selectedRange;
            set => this.RaiseAndSetIfChanged(ref _selectedRange, value);
        }

        /// <summary>
        /// Set true after a successful collection and never cleared by later results here, so it
        /// stays true for the last successful session.
        /// </summary>
        private bool _isDetailsVisible;
        public bool  IsDetailsVisible
        {
            get => _isDetailsVisible;
            set => this.RaiseAndSetIfChanged(ref _isDetailsVisible, value);
        }

        private string _recollectButtonText;
        public  string RecollectButtonText
        {
            get => _recollectButtonText;
            set => this.RaiseAndSetIfChanged(ref _recollectButtonText, value);
        }

        private string _detailsButtonText;
        public  string DetailsButtonText
        {
            get => _detailsButtonText;
            set => this.RaiseAndSetIfChanged(ref _detailsButtonText, value);
        }

        private string _recollectMessageText;
        public  string  RecollectMessageText
        {
            get => _recollectMessageText;
            set => this.RaiseAndSetIfChanged(ref _recollectMessageText, value);
        }
        
        private IList<string> _rangeChoices;
        public IList<string> RangeChoices
        {
            get => _rangeChoices;
            set => this.RaiseAndSetIfChanged(ref _rangeChoices, value);
        }

        /// <summary>
        /// Session id from the most recent successful collection. It stays Guid.Empty until one
        /// succeeds.
        /// </summary>
        private Guid _lastSessionId;

        /// <summary>
        ///    Constructor
        /// </summary>
        public RecollectViewModel(IAnalyticsService        analyticsService,
                                  IBluetoothLE             bluetoothLE,
                                  IJobClockLocalDataProvider jobClockDataService,
                                  IDateTimeService         dateTimeService,
                                  ILocalizationService     localizationService,
                                  IPermissionService       permissionService,
                                  ISessionService          sessionService)
            : base(localizationService, sessionService)
        {
            _analyticsService      = analyticsService;
            _jobClockLocalDataProvider = jobClockDataService;
            _dateTimeService       = dateTimeService;
            _permissionService     = permissionService;
            
            _connector             = new Connector(bluetoothLE);
            
            RecollectCommand = new RelayCommand(Recollect);
            DetailsCommand = new RelayCommand(Details);

            Title                 = L("Recollect");
            RecollectButtonText   = L("Recollect Now");
            DetailsButtonText     = L("Details");
            RecollectMessageText  = L("This will recollect time records. It should only be done when absolutely necessary");
            // Order matters: each label's list position is the SelectedRange value that selects
            // its day count in Recollect.
            RangeChoices = new List<string>
            {
                L("Recollect Last 2 Weeks"),
                L("Recollect Last 1 Month"),
                L("Recollect Last 2 Months")
            };
        }

        /// <summary>
        ///    Bind the view model.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            
            // Records in analytics that the Recollect feature was shown, on every bind.
            _analyticsService.Show(AnalyticsService.Feature.Recollect);
        }

        /// <summary>
        ///    Method called when a screen is dismissed.
        /// </summary>
        public override void ScreenDismissed(Screen screen, string extras)
        {
            base.ScreenDismissed(screen, extras);
            
            // Only the Collecting screen's result is handled here.
            switch (screen)
            {
                case Screen.Collecting:
                    CollectingScreenDismissed(new Extras(extras));
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        ///    The Collecting screen has been dismissed.
        /// </summary>
        private void CollectingScreenDismissed(Extras extras)
        {
            // Clears the previous summary so failed or cancelled runs show no stale text. The
            // details flag and last session id are left as they were.
            CollectMessage = null;
            BatteryMessage = null;
            
            var result = extras.GetString("result");
            switch (result)
            {
                case "ok":
                    var batteryMain = L("OK");
                    // Readings below 2.75 show as Low: for example, 2.6 gives Low and 3.0 gives
                    // OK.
                    if (extras.GetDouble("jobClockBattery") < 2.75) {
                        batteryMain = L("Low");
                    }
                    var serial      = extras.GetString("jobClockSerial");
                    var timestamp   = extras.GetDateTime("timestamp");
                    var recordCount = extras.GetInt("recordCount");
                    var begin       = extras.GetDateTime("rangeBegin");
                    var end         = extras.GetDateTime("rangeEnd");

                    // Takes the first JobClock that matches the serial and was issued before the
                    // collection timestamp, or null if none matches.
                    var jobClock = _jobClockLocalDataProvider.FindBySerialIfIssuedBefore(serial, timestamp)
                        .FirstOrDefault();
                    // Singular only for exactly one record: 1 gives record, while 0 or 2 give
                    // records.
                    var timeRecords = recordCount == 1 ? L("record") : L("records");

                    // With no matching JobClock, the summary omits the location. Otherwise the
                    // location name is inserted as {4} and the serial moves to {5} in parentheses.
                    if (jobClock == null)
                    {
                        CollectMessage = L(
                            "Collected {0} time {1} between {2} and {3} from {4}",
                            recordCount,
                            timeRecords,
                            _localizationService.PreciseTimeWithDate(begin),
                            _localizationService.PreciseTimeWithDate(end),
                            serial);
                    }
                    else
                    {
                        CollectMessage = L(
                            "Collected {0} time {1} between {2} and {3} from {4} ({5})",
                            recordCount,
                            timeRecords,
                            _localizationService.PreciseTimeWithDate(begin),
                            _localizationService.PreciseTimeWithDate(end),
                            jobClock.LocationName,
                            serial);
                    }
                    BatteryMessage = L("Battery is {0}", batteryMain);
                    IsDetailsVisible = true;

                    // Remembered so the Details command can open this session.
                    _lastSessionId = extras.GetGuid("sessionId");
                    
                    // Analytics records success only for ok and failure for notFound and fail.
                    // Cancel and unrecognized results record nothing.
                    _analyticsService.Success(AnalyticsService.Feature.Recollect, AnalyticsService.Property.Intent);
                    break;

                case "notFound":
                    CollectMessage = L("No JobClocks found");
                    _analyticsService.Failure(AnalyticsService.Feature.Recollect, AnalyticsService.Property.Intent);
                    break;

                case "fail":
                    CollectMessage = L("There was a problem reading the JobClock");
                    _analyticsService.Failure(AnalyticsService.Feature.Recollect, AnalyticsService.Property.Intent);
                    break;

                case "cancel":
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        ///    Recollect
        /// </summary>
        private void Recollect()
        {
            // Nothing is presented unless all checks pass; a failure leaves its reason in
            // CollectMessage.
            if (InitialChecks())
            {
                var extras = new Extras();

                // Each range ends at the current time and begins that many days earlier: with
                // index 1, a run at noon covers from noon 30 days ago up to now. An index outside
                // 0 to 2 adds no range extras but still presents the Collecting screen.
                switch (SelectedRange)
                {
                    case 0:
                        extras.Put("rangeEnd",   _dateTimeService.Now);
                        extras.Put("rangeBegin", _dateTimeService.Now.AddDays(-14));
                        _analyticsService.Custom(
                            AnalyticsService.Feature.Recollect, 
                            AnalyticsService.Property.Intent, 
                            AnalyticsService.Value.TwoWeeks);
                        break;
                    
                    case 1:
                        extras.Put("rangeEnd",   _dateTimeService.Now);
                        extras.Put("rangeBegin", _dateTimeService.Now.AddDays(-30));
                        _analyticsService.Custom(
                            AnalyticsService.Feature.Recollect, 
                            AnalyticsService.Property.Intent, 
                            AnalyticsService.Value.OneMonth);
                        break;
                    
                    case 2:
                        extras.Put("rangeEnd",   _dateTimeService.Now);
                        extras.Put("rangeBegin", _dateTimeService.Now.AddDays(-60));
                        _analyticsService.Custom(
                            AnalyticsService.Feature.Recollect, 
                            AnalyticsService.Property.Intent, 
                            AnalyticsService.Value.TwoMonths);
                        break;
                    
                    default:
                        break;
                }
                
                _navigationService.Present(Id, Screen.Collecting, extras);
            }
        }

        /// <summary>
        ///    Recollect Details
        /// </summary>
        private void Details()
        {
            // Passes the session id stored by the last successful collection.
            _navigationService.Present(Id, Screen.RecollectDetails, Extras.Create("sessionId", _lastSessionId));
        }

        /// <summary>
        ///    Perform initial checks before attemption to connect.
        /// </summary>
        /// <returns>
        ///    True if everything checks out.
        /// </returns>
        private bool InitialChecks()
        {
            // Checks stop at the first failure, in this order: Bluetooth present, Bluetooth on,
            // Location permission, Bluetooth permission.
            if (!_connector.IsAvailable)
            {
                CollectMessage = L("This device doesn't have Bluetooth");
                return false;
            }

            if (!_connector.IsOn)
            {
                CollectMessage = L("Turn on Bluetooth to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Location))
            {
                CollectMessage = L("Turn on the Location permission for this app to connect to a JobClock");
                return false;
            }

            if (!_permissionService.HasPermission(Permission.Bluetooth))
            {
                CollectMessage = L("Turn on the Bluetooth permission for this app to connect to a JobClock");
                return false;
            }
            
            return true;
        }
    }
}
