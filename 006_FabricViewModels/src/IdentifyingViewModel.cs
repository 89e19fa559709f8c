/*
 * Runs one JobClock identify session when the screen first updates. It connects over Bluetooth,
 * authenticates, reads the configuration, sets the clock's time and, for model 2 clocks, its
 * daylight saving rules, then disconnects. It dismisses itself with extras holding a result code;
 * on success these also hold the battery voltage, the hex serial and any locally recorded
 * location, which IdentifyViewModel turns into messages. Exceptions are mapped to cancel, notFound
 * or fail results. Dismissing the screen while still connecting cancels the connection attempt.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Base;
using Fabric.JobClock;
using Fabric.JobClock.Commanding;
using Fabric.JobClock.Connecting;
using Fabric.Services;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.Services.Data.JobClock;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    public class IdentifyingViewModel : BaseViewModel
    {
        #region Constrants

        /// <summary>
        /// Keys of the dismissal extras. The location keys share their values with the keys
        /// IdentifyViewModel reads.
        /// </summary>
        public const string OutputLocationIdKey = "locationId";
        public const string OutputLocationNameKey = "locationName";
        public const string OutputBatteryKey = "jobClockBattery";
        public const string OutputSerialKey = "jobClockSerial";
        #endregion

        #region Variables

        private string _status;
        private readonly IAsyncUpdate _asyncUpdate;
        private readonly IConnector _connector;
        private readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        private readonly IDateTimeService _dateTimeService;
        private readonly IAppPrefsService _appPrefsService;
        #endregion

        #region Properties

        public string Status
        {
            get { return _status; }
            set { this.RaiseAndSetIfChanged(ref _status, value); }
        }
        #endregion

        public IdentifyingViewModel(IAsyncUpdate asyncUpdate, IBluetoothLE bluetoothLE, IJobClockLocalDataProvider jobClockLocalDataProvider,
            IDateTimeService dateTimeService, ILocalizationService localizationService, ISessionService sessionService, IAppPrefsService appPrefsService)
            : base(localizationService, sessionService)
        {
            _asyncUpdate = asyncUpdate;
            _jobClockLocalDataProvider = jobClockLocalDataProvider;
            _dateTimeService = dateTimeService; 
            _appPrefsService = appPrefsService;

            _connector = new Connector(bluetoothLE);
            Title = this.L("Identify");
        }

        #region Life Cycle
        public override void InitialUpdate()
        {
            base.InitialUpdate();

            // Hands Identify to the async update service instead of awaiting it, so InitialUpdate
            // returns at once.
            _asyncUpdate.Update(this.Identify, false, false);
        }

        protected override void Dismiss()
        {
            // Only a connection still in progress is cancelled. The task Cancel returns is
            // discarded with Forget.
            if (_connector.State == State.Connecting)
            {
                _connector.Cancel().Forget();
            }
        }

        #endregion

        private async Task Identify()
        {
            try
            {
                Status = this.L("Connecting to JobClock");
                // Each step is awaited in turn. An exception from any of them skips the remaining
                // steps and goes to the catch block.
                await _connector.Connect();

                Status = this.L("Reading JobClock");
                var authenticate = await _connector.Invoke(new AuthenticateCommand());
                // If the reply is not the expected response type, the cast throws and the catch
                // reports "fail".
                var auth = (AuthenticateResponse) authenticate;
                var getConfiguration = await _connector.Invoke(new GetConfigurationCommand());
                var config = (GetConfigurationResponse) getConfiguration;
                // Sets the clock to the date-time service's current time on every identify.
                await _connector.Invoke(new SetTimeCommand(new SetTimeRequest {DateTime = _dateTimeService.Now}));
                // Only model 2 gets the daylight saving command, and only when the helper builds a
                // request from the app preferences. A null request skips it.
                if (config.Model == 2)
                {
                    var setDstRequest = ViewModels.JobClock.Utils.CreateSetDstRequest(_appPrefsService);
                    if (setDstRequest != null)
                    {
                        await _connector.Invoke(new SetDaylightSavingsTimeCommand(setDstRequest));    
                    }
                }
                Status = this.L("Disconnecting");
                await _connector.Disconnect();

                var extras = Extras.Create("result", "ok");
                extras.Put(OutputBatteryKey, auth.Voltage);
                // DeviceId formatted as uppercase hex with no padding, so 255 becomes "FF". This
                // string is both the lookup serial and the output serial.
                var jobClockSerial = config.DeviceId.ToString("X");
                extras.Put(OutputSerialKey, jobClockSerial);

                // Looks up a clock record by that serial issued before now. Only the first match
                // supplies the location id and name.
                var record = _jobClockLocalDataProvider
                    .FindBySerialIfIssuedBefore(jobClockSerial, _dateTimeService.Now)
                    .FirstOrDefault();
                if (record != null)
                {
                    extras.Put(OutputLocationIdKey, record.LocationId);
                    extras.Put(OutputLocationNameKey, record.LocationName);
                }
                _navigationService.Dismiss(Id, Screen, extras);
            }
            catch (Exception e)
            {
                // Cancellation and discovery failure get their own result codes. Every other
                // exception is logged and reported as "fail".
                if (e is ConnectCancelledException)
                {
                    _navigationService.Dismiss(Id, Screen, Extras.Create("result", "cancel"));
                    return;
                }

                if (e is DiscoveryFailedException)
                {
                    _navigationService.Dismiss(Id, Screen, Extras.Create("result", "notFound"));
                    return;
                }

                // Appends the inner exception's message when there is one. Without one, nothing
                // follows the slash.
                LogHost.Default.Info("IGVM: " + e.Message +@"/" + e.InnerException?.Message);
                _navigationService.Dismiss(Id, Screen, Extras.Create("result", "fail"));
            }
        }
    }
}
