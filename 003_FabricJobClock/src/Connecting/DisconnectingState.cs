/*
 * Tears down the connection. OnEnter asks the adapter to disconnect, waits for its
 * DeviceDisconnected event, then always moves to DisconnectedState, whether or not either step
 * succeeded. Every public operation is rejected while disconnecting.
 */
using Fabric.Base;
using Fabric.BluetoothLE.Core.EventArgs;
using Fabric.JobClock.Commanding;
using System.Threading.Tasks;

namespace Fabric.JobClock.Connecting
{
    /// <summary>
    /// Summary description for DisconnectingState
    /// </summary>
    class DisconnectingState : InternalState
    {
        private TaskCompletionSource<bool> _stateCompleted = null;

        public DisconnectingState(Context context)
            : base(context)
        {
        }

        public override async Task OnEnter()
        {
            _stateCompleted = new TaskCompletionSource<bool>();

            // Subscribed before the disconnect call, so an event raised while that call is still
            // running is not missed.
            _context.BluetoothLE.Adapter.DeviceDisconnected += AdapterDeviceDisconnected;

            try
            {
                await _context.Adapter.DisconnectDeviceAsync(_context.Device);
                // The disconnect call returning is not enough; OnEnter also waits until the
                // handler settles the source.
                await _stateCompleted.Task;
            }
            catch (System.Exception e)
            {
                // Failures are only traced, and the finally block still reaches DisconnectedState.
                Trace.Message(e.Message);
            }
            finally
            {
                // Unsubscribed before transitioning, so no later event reaches this already
                // completed source.
                _context.BluetoothLE.Adapter.DeviceDisconnected -= AdapterDeviceDisconnected;
                await _context.TransitionTo(new DisconnectedState(_context));
            }
        }

        public override Task OnExit()
        {
            return Task.FromResult(0);
        }

        public override Task Cancel()
        {
            throw new InvalidStateException("Cancel", "DisconnectingState");
        }

        public override Task Connect()
        {
            throw new InvalidStateException("Connect", "DisconnectingState");
        }

        public override Task<ICommandResponse> Invoke(Command command)
        {
            throw new InvalidStateException("Invoke", "DisconnectingState");
        }

        public override Task Disconnect()
        {
            throw new InvalidStateException("Disconnect", "DisconnectingState");
        }

        private void AdapterDeviceDisconnected(object sender, DeviceEventArgs e)
        {
            Trace.Message($"Disconnected from {e.Device}");
            _stateCompleted.SetResult(true);
        }
    }
}
