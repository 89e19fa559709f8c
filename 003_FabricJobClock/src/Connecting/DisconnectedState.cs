/*
 * Idle state. Entering clears the context's Device. Connect is the only operation allowed, and it
 * moves to DiscoveringState once Bluetooth LE is both available and switched on; every other call
 * throws InvalidStateException.
 */
using Fabric.Base;
using Fabric.BluetoothLE.Core.EventArgs;
using Fabric.JobClock.Commanding;
using System.Threading.Tasks;

namespace Fabric.JobClock.Connecting
{
    /// <summary>
    /// Summary description for DisconnectedState
    /// </summary>
    class DisconnectedState : InternalState
    {
        public DisconnectedState(Context context)
            : base(context)
        {
        }

        public override async Task OnEnter()
        {
            // DiscoveringState sets Device again when it finds a device whose name matches.
            _context.Device = null;
            await Task.FromResult(0);
        }

        public override async Task OnExit()
        {
            await Task.FromResult(0);
        }

        public override Task Cancel()
        {
            throw new InvalidStateException("Cancel", "DisconnectedState");
        }

        /// <summary>
        /// Checks availability before power state, so an adapter without LE support reports that
        /// message even when Bluetooth is also off.
        /// </summary>
        public override async Task Connect()
        {
            if (!_context.BluetoothLE.IsAvailable)
            {
                throw new ConnectFailedException("Bluetooth LE is not supported on this device");
            }

            if (!_context.BluetoothLE.IsOn)
            {
                throw new ConnectFailedException("Bluetooth is turned off");
            }

            // Startup the discovery process
            await _context.TransitionTo(new DiscoveringState(_context));
        }

        public override Task<ICommandResponse> Invoke(Command command)
        {
            throw new InvalidStateException("Invoke", "DisconnectedState");
        }

        public override Task Disconnect()
        {
            throw new InvalidStateException("Disconnect", "DisconnectedState");
        }
    }
}
