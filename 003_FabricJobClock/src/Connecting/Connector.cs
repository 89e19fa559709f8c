/*
 * Exposes a public front for a connection state machine, and each action (cancel, connect, invoke,
 * disconnect) is forwarded to whatever internal state object the shared Context currently holds.
 * The result of a call therefore depends on that state. Availability, power and warm-up go
 * straight to the Bluetooth LE service that the Context wraps. StateChanged is wired directly to
 * the Context's own event.
 */
using System;
using System.Threading.Tasks;
using Fabric.JobClock.Commanding;
using IBluetoothLE = Fabric.BluetoothLE.Core.Contracts.IBluetoothLE;

namespace Fabric.JobClock.Connecting
{
    public class Connector : IConnector
    {
        /// <summary>
        /// The only link to the state machine; the constructor creates it, starting in the
        /// disconnected state, and every member reads through it.
        /// </summary>
        private readonly Context _context;

        public State State
        {
            get { return _context.CurrentState; }
        }

        public bool IsAvailable
        {
            get { return _context.BluetoothLE.IsAvailable; }
        }

        public bool IsOn
        {
            get { return _context.BluetoothLE.IsOn; }
        }

        /// <summary>
        /// Checks the concrete state object rather than the State enum, so this is true only while
        /// a ConnectedState instance is current.
        /// </summary>
        public bool IsConnected
        {
            get { return _context.InternalState is ConnectedState; }
        }

        public Connector(IBluetoothLE bluetoothLE)
        {
            _context = new Context (bluetoothLE);
        }

        /// <summary>
        /// Nothing is decided here: the current state object alone decides how it handles a cancel.
        /// </summary>
        public async Task Cancel()
        {
            await _context.InternalState.Cancel ();
        }

        public void WarmUp()
        {
            _context.BluetoothLE.WarmUp ();
        }

        public async Task Connect()
        {
            await _context.InternalState.Connect ();
        }

        public async Task<ICommandResponse> Invoke(Command command)
        {
            return await _context.InternalState.Invoke (command);
        }

        public async Task Disconnect()
        {
            await _context.InternalState.Disconnect ();
        }

        /// <summary>
        /// Handlers are attached to the Context's event, so the sender they receive is the Context,
        /// not this Connector.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChanged
        {
            add => _context.InternalStateChanged += value;
            remove => _context.InternalStateChanged -= value;
        }
    }
}
