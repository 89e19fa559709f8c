/*
 * Connects to the device chosen during discovery, then moves to ConnectedState on success, or to
 * DisconnectedState with a ConnectFailedException on failure. OnEnter waits on one completion
 * source that three paths race to settle: the adapter's DeviceConnected event gives true, running
 * out of connect retries gives false, and a 60-second timeout gives an exception. Every other
 * operation is rejected while this state is active.
 */
using Fabric.BluetoothLE.Core.EventArgs;
using Fabric.JobClock.Commanding;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Fabric.JobClock.Connecting
{
    /// <summary>
    /// Summary description for ConnectingState
    /// </summary>
    class ConnectingState : InternalState
    {
        private TaskCompletionSource<bool> _stateCompleted;

        public ConnectingState(Context context)
            : base(context)
        {
        }

        public override async Task OnEnter()
        {
            _stateCompleted = new TaskCompletionSource<bool>();

            // To ensure the connection emerges in a timely fashion, we put a timeout on it
            var timeout = new CancellationTokenSource(60000);
            // Fires after 60000 ms and faults the await below with ConnectFailedException, so
            // OnEnter leaves before the transition code runs. If the source is already settled,
            // TrySetException does nothing.
            timeout.Token.Register(() => { _stateCompleted.TrySetException(new ConnectFailedException()); });

            _context.BluetoothLE.Adapter.DeviceConnected += AdapterDeviceConnected;

            // For debugging
            var sw = Stopwatch.StartNew();

            _context.BluetoothLE.RunOnLEThread(async () =>
                {
                    const int CONNECT_RETRIES = 3;
                    for (int retry = 0; retry < CONNECT_RETRIES; retry++)
                    {
                        try
                        {
                            /* Work around Xamarin bug: https://forums.xamarin.com/discussion/comment/296863#Comment_296863 */
                            /* Additional discussion and possibly correct solution here: https://forums.xamarin.com/discussion/comment/378852#Comment_378852 */
                            Trace.Message($"Connecting to: {_context.Device.Name} (attempt #{retry + 1} of {CONNECT_RETRIES})");
                            await _context.Adapter.ConnectToDeviceAsync(_context.Device);
                            // A successful call does not settle the source itself; that is left to
                            // AdapterDeviceConnected.
                            return;
                        }
                        catch (Exception e)
                        {
                            Trace.Message($"Connection failed: {_context.Device?.Name} {e}");
                            // Waits 1 s after each failure, so three failed attempts add about 3 s
                            // of delay before false is reported.
                            await Task.Delay(1000);
                        }
                    }

                    _stateCompleted.TrySetResult(false);
                });

            var success = await _stateCompleted.Task;

            Trace.Message("Time: " + (sw.ElapsedMilliseconds / 1000D).ToString("F1") + " sec.");

            // Unsubscribed before transitioning, so a later DeviceConnected event no longer
            // reaches this state's completion source.
            _context.BluetoothLE.Adapter.DeviceConnected -= AdapterDeviceConnected;

            if (success)
            {
                await _context.TransitionTo(new ConnectedState(_context));
            }
            else
            {
                await _context.TransitionTo(new DisconnectedState(_context));
                throw new ConnectFailedException();
            }
        }

        public override Task OnExit()
        {
            return Task.FromResult(0);
        }

        public override Task Cancel()
        {
            throw new InvalidStateException("Cancel", "ConnectingState");
        }

        public override Task Connect()
        {
            throw new InvalidStateException("Connect", "ConnectingState");
        }

        public override Task<ICommandResponse> Invoke(Command command)
        {
            throw new InvalidStateException("Invoke", "ConnectingState");
        }

        public override Task Disconnect()
        {
            throw new InvalidStateException("Disconnect", "ConnectingState");
        }

        private void AdapterDeviceConnected(object sender, DeviceEventArgs e)
        {
            // Uses TrySetResult, so a connect event that arrives after a timeout or after the
            // retries have run out is ignored.
            _stateCompleted.TrySetResult(true);
        }
    }
}
