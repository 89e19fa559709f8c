using Fabric.Base;
using Fabric.BluetoothLE.Core;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.BluetoothLE.Core.EventArgs;
using Fabric.JobClock.Commanding;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Fabric.JobClock.Connecting
{
    /// <summary>
    /// Summary description for DiscoveringDeviceState
    /// </summary>
    class DiscoveringState : InternalState
    {
        private TaskCompletionSource<bool> _stateCompleted = null;

        public DiscoveringState(Context context)
            : base(context)
        {
        }

        public override async Task OnEnter()
        {
            _stateCompleted = new TaskCompletionSource<bool>();

            _context.BluetoothLE.Adapter.DeviceDiscovered += AdapterDeviceDiscovered;
            _context.BluetoothLE.Adapter.ScanTimeoutElapsed += AdapterScanTimeoutElapsed;

            try
            {
                // The scan gives up after 60 seconds and raises ScanTimeoutElapsed, which
                // completes the state with false.
                _context.Adapter.ScanTimeout = 60000;
                _context.Adapter.ScanMode = ScanMode.LowLatency;
                Trace.Message("Scan started");
                await _context.Adapter.StartScanningForDevicesAsync();

                // For debugging
                var sw = Stopwatch.StartNew();
                
                // Completes with true when a matching device is found, false on scan timeout, or
                // is cancelled by Cancel.
                var success = await _stateCompleted.Task;

                Trace.Message("Time: " + (sw.ElapsedMilliseconds / 1000D).ToString("F1") + " sec.");

                if (success)
                {
                    /* Work around Xamarin bug: https://forums.xamarin.com/discussion/comment/296863#Comment_296863 */
                    /* Additional discussion and possibly correct solution here: https://forums.xamarin.com/discussion/comment/378852#Comment_378852 */
                    await Task.Delay(2000);
                    // We found a JobClock, let's transition to the connecting state
                    await _context.TransitionTo(new ConnectingState(_context));
                }
                else
                {
                    throw new DiscoveryFailedException();
                }
            }
            catch (Exception exc)
            {
                await _context.TransitionTo(new DisconnectedState(_context));

                // A cancelled scan surfaces as TaskCanceledException and is reported as
                // ConnectCancelledException; other errors are rethrown unchanged.
                if (exc is TaskCanceledException)
                {
                    throw new ConnectCancelledException(exc);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Handlers are removed on every path so a later scan cannot complete this state's
                // source.
                _context.BluetoothLE.Adapter.DeviceDiscovered -= AdapterDeviceDiscovered;
                _context.BluetoothLE.Adapter.ScanTimeoutElapsed -= AdapterScanTimeoutElapsed;
            }
        }

        public override Task OnExit()
        {
            return Task.FromResult(0);
        }

        public override async Task Cancel()
        {
            Trace.Message("Discovery cancelled");

            // Stop the scanning process. 
            await _context.BluetoothLE.Adapter.StopScanningForDevicesAsync();

            // Jump to our completion routine with a canceled indicator
            _stateCompleted.SetCanceled();
        }

        public override Task Connect()
        {
            throw new InvalidStateException("Connect", "DiscoveringState");
        }

        public override Task<ICommandResponse> Invoke(Command command)
        {
            throw new InvalidStateException("Invoke", "DiscoveringState");
        }

        public override Task Disconnect()
        {
            throw new InvalidStateException("Disconnect", "DiscoveringState");
        }

        private void AdapterDeviceDiscovered(object sender, DeviceEventArgs e)
        {
            Trace.Message($"Discovered: '{e.Device}' ({e.Device.Rssi} db)");

            // Check to see if the device looks like a JobClock by name
            // We are matching JobClock names exactly. In the future we may decide we want some other matching rule.
            if (DeviceNameLooksLikeJobClock(e.Device.Name))
            {
                // The first matching device wins; scanning is stopped without waiting for it.
                _context.BluetoothLE.Adapter.StopScanningForDevicesAsync().Forget();

                _context.Device = e.Device;

                // If we found a JobClock, let's tell the connecting process we are done
                _stateCompleted.SetResult(true);
            }
        }

        private void AdapterScanTimeoutElapsed(object sender, System.EventArgs e)
        {
            Trace.Message("No JobClocks found");

            // Without finishing the state, let's tell the connecting process we are done
            _stateCompleted.SetResult(false);
        }

        /// <summary>
        /// Matches by name alone: exactly eight characters starting with '5' or '6', for example
        /// "51234567"; a null name never matches.
        /// </summary>
        private bool DeviceNameLooksLikeJobClock(string name)
        {
            if (name != null)
            {
                // 5nnnnnnn JobClock (Bluetooth returns English string, not Unicode)
                // OR
                // Model X Bugeater 6nnnnnnn (Bluetooth returns English string, not Unicode)
                return name.Length == 8 && (name[0] == '5' || name[0] == '6');
            }

            // Not a valid device name
            return false;
        }
    }
}
