/*
 * Holds what the connection states share: the Bluetooth LE service, the chosen device and the
 * current internal state object, which starts out as a disconnected state. States move the machine
 * by calling TransitionTo. It runs the old state's exit, swaps in the new state, raises the change
 * event and then runs the new state's enter.
 */
using System;
using System.Threading.Tasks;
using Fabric.BluetoothLE.Core.Contracts;
using IBluetoothLE=Fabric.BluetoothLE.Core.Contracts.IBluetoothLE;

namespace Fabric.JobClock.Connecting
{
    internal class Context
    {
        private readonly IBluetoothLE _bluetoothLE;
        private InternalState _state;
        
        public IBluetoothLE BluetoothLE => _bluetoothLE;

        public IAdapter Adapter => _bluetoothLE.Adapter;

        public InternalState InternalState => _state;

        public IDevice Device { get; set; }

        /// <summary>
        /// Maps the concrete state object to the public State enum; reporting code reads state
        /// through this mapping.
        /// </summary>
        public State CurrentState
        {
            get
            {
                switch (_state) {
                case DisconnectedState _:
                    return State.Disconnected;
                case DiscoveringState _:
                    return State.Discovering;
                case ConnectingState _:
                    return State.Connecting;
                case ConnectedState _:
                    return State.Connected;
                case DisconnectingState _:
                    return State.Disconnecting;
                default:
                    // An InternalState subclass missing from this switch makes CurrentState throw,
                    // and so does the change event raised on each transition into it.
                    throw new Exception ("Invalid state");
                }
            }
        }

        public Context(IBluetoothLE bluetoothLE)
        {
            _bluetoothLE = bluetoothLE;
            _state       = new DisconnectedState (this);
        }

        /// <summary>
        /// The event fires after the swap and before OnEnter, so handlers already see the new state
        /// even if entering it then fails.
        /// </summary>
        public async Task TransitionTo(InternalState state)
        {
            await _state.OnExit ();
            _state = state;
            OnInternalStateChanged ();
            await _state.OnEnter ();
        }

        public event EventHandler<StateChangedEventArgs> InternalStateChanged;

        public void OnInternalStateChanged()
        {
            InternalStateChanged?.Invoke (this, new StateChangedEventArgs { State = CurrentState });
        }
    }
}
