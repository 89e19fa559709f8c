/*
 * Runs one collection pass against a Bluetooth time clock and reports the outcome to the screen
 * that opened it. InitialUpdate hands Collect to the async updater. Collect then connects through
 * a Connector built from the Bluetooth service, authenticates, reads the configuration and the
 * records (limited to a date range when the extras carry one), and stores them as a new unsent
 * local session. After that it marks the data collected on the device, sets the device time, sets
 * daylight saving rules for model 2 devices, and disconnects. Status and IsCancelVisible are
 * updated step by step for the view, and the screen is dismissed with a "result" extra of ok,
 * cancel, notFound or fail.
 */
using System;
using System.Linq;
using Fabric.Services;
using Fabric.JobClock;
using Fabric.JobClock.Connecting;
using ReactiveUI;
using Fabric.Services.Data.JobClock;
using Fabric.Model.DataObjects;
using Fabric.JobClock.Commanding;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.ViewModels.JobClock;
using System.Collections.Generic;
using Fabric.Base;
using System.Threading.Tasks;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    

    /// <summary>
	/// A ViewModel for the JobClock Collect screen.
	/// </summary>
    public class CollectingViewModel : BaseViewModel
    {
        readonly IAsyncUpdate _asyncUpdate;
        readonly IConnector _connector;
        readonly IJobClockSessionLocalDataProvider _jobClockSessionLocalDataProvider;
        readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        readonly IDateTimeService _dateTimeService;
        readonly IAppPrefsService _appPrefsService;
        readonly INativeDataService _nativeDataService;

        string _status;
        /// <summary>
        /// The status message.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { this.RaiseAndSetIfChanged(ref _status, value, "Status"); }
        }

        bool _isCancelVisible;
        public bool IsCancelVisible
        {
            get { return _isCancelVisible; }
            set { this.RaiseAndSetIfChanged(ref _isCancelVisible, value, "IsCancelVisible"); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Fabric.ViewModels.CollectingViewModel"/> class.
        /// </summary>
        public CollectingViewModel(IAsyncUpdate asyncUpdate,
                                   IBluetoothLE bluetoothLE,
                                   IJobClockSessionLocalDataProvider jobClockSessionLocalDataProvider,
                                   IJobClockLocalDataProvider jobClockLocalDataProvider,
                                   IDateTimeService dateTimeService,
                                   ILocalizationService localizationService,
                                   ISessionService sessionService,
                                   IAppPrefsService appPrefsService,
                                   INativeDataService nativeDataService)
            : base(localizationService, sessionService)
        {
            _asyncUpdate = asyncUpdate;
            _jobClockSessionLocalDataProvider = jobClockSessionLocalDataProvider;
            _dateTimeService = dateTimeService;
            _appPrefsService = appPrefsService;
            _jobClockLocalDataProvider = jobClockLocalDataProvider;
            _nativeDataService = nativeDataService;
            // The connector is built here rather than injected, so this view model owns the
            // connection, and its State and IsConnected are what Dismiss and Collect's catch block
            // read.
            _connector = new Connector(bluetoothLE);
            Title = L("Collect");
        }

        public override void InitialUpdate()
        {
            base.InitialUpdate();
            // Collect is not awaited here; it runs through the async updater and handles its own
            // exceptions in its catch block.
            _asyncUpdate.Update(Collect);
        }

        protected override void Dismiss()
        {
            // Cancelling is attempted only while the connection is being set up; once connected,
            // the cancel button is hidden and the sequence runs on. The returned task is not
            // awaited, and Collect's catch block maps a ConnectCancelledException to the "cancel"
            // result.
            if (_connector.State == State.Connecting)
            {
                _connector.Cancel().Forget();
            }
        }

        async Task Collect()
        {
            try
            {
                // Cancel is offered only for the connect step and is hidden again as soon as
                // Connect returns.
                IsCancelVisible = true;

                // Clears cached time zone data so that later local-time reads reflect any time
                // zone change made since the data was cached.
                TimeZoneInfo.ClearCachedData();

                Status = L("Connecting to JobClock");
                await _connector.Connect();

                IsCancelVisible = false;

                Status = L("Reading JobClock");

                // Responses are cast directly; an unexpected response type throws
                // InvalidCastException and ends in the "fail" result. The auth response supplies
                // the device clock and voltage, and the config response supplies the id, versions
                // and model.
                var auth = (AuthenticateResponse)await _connector.Invoke(new AuthenticateCommand());
                var config = (GetConfigurationResponse)await _connector.Invoke(new GetConfigurationCommand());

                GetDataResponse dataResponse;

                // A ranged request is sent only when both rangeBegin and rangeEnd are present;
                // with only one of them, the full unranged data command is used.
                if (_extras.HasExtra("rangeBegin") && _extras.HasExtra("rangeEnd"))
                {
                    var request = new GetSpecificDataRequest
                        {
                            StartDateTime = _extras.GetDateTime("rangeBegin"),
                            StopDateTime = _extras.GetDateTime("rangeEnd")
                        };

                    Trace.Message(request.ToString());
                    dataResponse = (GetDataResponse)await _connector.Invoke(new GetDataCommand(request));

                }
                else
                {
                    dataResponse = (GetDataResponse)await _connector.Invoke(new GetDataCommand());
                }

                var records = new List<Model.DataObjects.Record>();
                foreach (var r in dataResponse.Records)
                {
                    // The family code and button id of each raw record become a serial, and the
                    // record's type is derived from that serial.
                    var serial = KeytabUtils.ConvertButtonIdToSerialNumber(r.FamilyCode, r.ButtonId);
                    records.Add(new Model.DataObjects.Record
                        {
                            Timestamp = r.Timestamp,
                            KeytabSerial = serial,
                            Type = ViewModels.JobClock.Utils.RecordTypeForKeytabSerial(serial)
                        });
                }

                // The session is saved locally before the device is told the data was collected,
                // so a failure in a later device command still leaves the records stored, although
                // the screen reports "fail".
                var sessionId = Guid.NewGuid();
                var timestamp = _dateTimeService.Now;
                _jobClockSessionLocalDataProvider.Add(new Model.DataObjects.Session
                    {
                        Id = sessionId,
                        IsSent = false,
                        Timestamp = timestamp,
                        Clock = auth.DateTime,
                        Serial = config.DeviceId.ToString("X"),
                        Voltage = auth.Voltage,
                        FirmwareVersion = config.FirmwareVersion,
                        HardwareVersion = config.HardwareVersion,
                        Model = config.Model,
                        Records = records
                    });

                await _connector.Invoke(new MarkDataCollectedCommand());
                // After collection, the device clock is set to the phone's current time.
                await _connector.Invoke(new SetTimeCommand(new SetTimeRequest { DateTime = _dateTimeService.Now }));

                // The DST command is sent only for model 2, and only when CreateSetDstRequest
                // returns a request.
                if (config.Model == 2)
                {
                    var request = ViewModels.JobClock.Utils.CreateSetDstRequest(_appPrefsService);
                    if (request != null)
                    {
                        await _connector.Invoke(new SetDaylightSavingsTimeCommand(request));
                    }
                }

                Status = L("Disconnecting");
                await _connector.Disconnect();

                // The first job clock with this serial issued before the collection time is used;
                // when there is none, no SiteHub notification is sent. The count passed on
                // includes Keytab-type records only.
                var jobClocks = _jobClockLocalDataProvider.FindBySerialIfIssuedBefore(config.DeviceId.ToString("X"), timestamp);
                var jobClock = System.Linq.Enumerable.FirstOrDefault(jobClocks);
                if (jobClock != null)
                {
                    //send a jobclock collection to sitehub
                    _nativeDataService.SendJobClockCollectionToSiteHub(jobClock.LocationId.ToString(), timestamp, _appPrefsService.EmployeeGuid.ToString(), records.Count(x => x.Type == Model.DataObjects.RecordType.Keytab));
                }

                // The "recordCount" extra counts only Keytab records, so event records such as
                // Bluetooth start or stop are excluded. The range extras are echoed back only when
                // the request used a range.
                var extras = Extras.Create("result", "ok");
                extras.Put("jobClockSerial", config.DeviceId.ToString("X"));
                extras.Put("timestamp", timestamp);
                extras.Put("jobClockBattery", auth.Voltage);
                extras.Put("recordCount", records.Count(x => x.Type == Model.DataObjects.RecordType.Keytab));
                extras.Put("sessionId", sessionId);

                if (_extras.HasExtra("rangeBegin") && _extras.HasExtra("rangeEnd"))
                {
                    extras.Put("rangeBegin", _extras.GetDateTime("rangeBegin"));
                    extras.Put("rangeEnd", _extras.GetDateTime("rangeEnd"));
                }

                _navigationService.Dismiss(Id, Screen, extras);
            }
            catch (Exception exception)
            {
                // On failure, the link is closed first when it is still open, before the result is
                // chosen.
                if (_connector.IsConnected)
                {
                    Status = L("Disconnecting");
                    await _connector.Disconnect();
                }

                // Cancel and not-found are recognised by exception type; any other exception is
                // logged and reported as "fail".
                if (exception is ConnectCancelledException)
                {
                    _navigationService.Dismiss(Id, Screen, Extras.Create("result", "cancel"));
                    return;
                }

                if (exception is DiscoveryFailedException)
                {
                    _navigationService.Dismiss(Id, Screen, Extras.Create("result", "notFound"));
                    return;
                }

                // A missing inner exception gives a null message, which concatenates as empty text
                // after the "/".
                LogHost.Default.Info("CGVM: " + exception.Message + "/" + exception.InnerException?.Message);
                _navigationService.Dismiss(Id, Screen, Extras.Create("result", "fail"));
            }
        }
    }
}
