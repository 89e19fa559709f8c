using Fabric.Base;
using Fabric.BluetoothLE.Core;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.BluetoothLE.Core.EventArgs;
using Fabric.JobClock.Commanding;
using System;
using System.Threading.Tasks;

namespace Fabric.JobClock.Connecting
{
    /// <summary>
    /// Summary description for ConnectedState
    /// </summary>
    class ConnectedState : InternalState
    {
        /// <summary>
        /// Created against the device held by the context at construction, so this state must be
        /// built only after a device has been chosen.
        /// </summary>
        private readonly Commander _commander;
        /// <summary>
        /// Set once by OnExit and never cleared; the LE setup checks it after each await so a setup
        /// still in flight stops touching a device that has been left.
        /// </summary>
        private bool _isExited;
        private TaskCompletionSource<bool> _stateCompleted = null;

        public ConnectedState(Context context)
            : base(context)
        {
            _commander = new Commander(_context.Device);
        }

        public override async Task OnEnter()
        {
            Trace.Message("ConnectedState:OnEnter");
            // There are numerous things can go wrong in the next few steps, and various different exceptions we need to catch
            // and interpret as connect failures.  To handle this, we will signal a TaskCompletionSource that we've completed so
            // the function can exit, and in the correct context we check to see if the completion source has an exception and
            // rethrow it, handling the disconnect state in the process.
            _stateCompleted = new TaskCompletionSource<bool>();
            _context.BluetoothLE.Adapter.DeviceConnectionLost += AdapterDeviceConnectionLost;

            try
            {
                // Async void so it can be queued on the LE thread; every failure must therefore
                // land in the completion source, or it would escape unobserved.
                async void action()
                {
                    Trace.Message("ConnectedState:Setup");
                    try
                    {
                        if (_context.Device.IsClassic)
                        {
                            await _commander.Start(_context.BluetoothLE, null, null);
                        }
                        else
                        {
                            if (_isExited)
                            {
                                return;
                            }

                            // Each of the service and characteristic lookups below awaits the
                            // device, and an exit can happen during any of them, hence the
                            // repeated exit checks.
                            var service = await _context.Device.GetServiceAsync(Guid.Parse("6e400001-b5a3-f393-e0a9-e50e24dcca9e"));
                            if (_isExited)
                            {
                                return;
                            }

                            await SetBaudRate(service);
                            if (_isExited)
                            {
                                return;
                            }

                            var updateCharacteristic = await service.GetCharacteristicAsync(Guid.Parse("6e400003-b5a3-f393-e0a9-e50e24dcca9e"));
                            if (_isExited)
                            {
                                return;
                            }

                            var writeCharacteristic = await service.GetCharacteristicAsync(Guid.Parse("6e400002-b5a3-f393-e0a9-e50e24dcca9e"));
                            if (_isExited)
                            {
                                return;
                            }

                            // The update characteristic is the notify side that carries replies,
                            // and the write characteristic carries commands; swapping them would
                            // send commands to the wrong endpoint.
                            await _commander.Start(_context.BluetoothLE, updateCharacteristic, writeCharacteristic);
                        }
                        // TrySet is used because a connection loss may already have faulted this
                        // source.
                        _stateCompleted.TrySetResult(true);
                    }
                    catch (Exception ex)
                    {
                        _stateCompleted.TrySetException(ex);
                        return;
                    }
                }
                _context.BluetoothLE.RunOnLEThread(() => action());
                
                // See the comment for the TaskCompletionSource above for details
                await _stateCompleted.Task;
            }
            catch (Exception e)
            {
                // Any setup failure or connection loss leaves the machine disconnected before the
                // caller sees ConnectFailedException.
                await _context.TransitionTo(new DisconnectedState(_context));
                throw new ConnectFailedException(e);
            }
            finally
            {
                // Null this out in case a connection lost can occur after OnEnter is called and before OnExit is called
                _stateCompleted = null;
            }
        }

        public override async Task OnExit()
        {
            Trace.Message("ConnectedState:OnExit");
            // Set before unsubscribing and stopping so setup work still pending on the LE thread
            // sees it and returns early.
            _isExited = true;
            _context.BluetoothLE.Adapter.DeviceConnectionLost -= AdapterDeviceConnectionLost;

            try
            {
                // Updates are stopped on the device only while some device is still connected;
                // otherwise only the event handler is detached.
                await _commander.Stop(_context.Adapter.ConnectedDevices.Count > 0);
            }
            catch (Exception e)
            {
                Trace.Message(e.Message);
            }
        }

        public override Task Cancel()
        {
            throw new InvalidStateException("Cancel", "ConnectedState");
        }

        public override Task Connect()
        {
            throw new InvalidStateException("Connect", "ConnectedState");
        }

        public override async Task<ICommandResponse> Invoke(Command command)
        {
            try
            {
                var response = await _commander.Execute(command);
                return response;
            }
            catch (Exception e)
            {
                // All command failures, including a lost connection, reach callers as
                // InvokeFailedException.
                throw new InvokeFailedException(e);
            }
        }

        public override async Task Disconnect()
        {
            await _context.TransitionTo(new DisconnectingState(_context));
        }

        private void AdapterDeviceConnectionLost(object sender, DeviceErrorEventArgs e)
        {
            Trace.Message($"Connection lost to {e.Device} ({e.ErrorMessage})");

            // The TaskCompletionSource is found in OnEnter, where we actually return a Task to monitor this occurrence. 
            if (_stateCompleted != null)
            {
                _stateCompleted.TrySetException(new ConnectionLostException());
            }
            else
            {
                // A connection lost after we have completed OnEnter (maybe on a failure to restore a backed up connection)
                _context.TransitionTo(new DisconnectedState(_context)).Forget();
                // Fails any command waiting in the commander so its caller does not wait forever.
                _commander.Cancel();
            }
        }

        private static async Task SetBaudRate(IService service)
        {
            var characteristic = await service.GetCharacteristicAsync(Guid.Parse("6e400004-b5a3-f393-e0a9-e50e24dcca9e"));
            // Writes four raw bytes to the baud-rate characteristic, then reads them back only for
            // logging as a little-endian Int32.
            await characteristic.WriteAsync(new byte[] { 0x00, 0x96, 0x00, 0x00 });

            var res = await characteristic.ReadAsync();
            Trace.Message($"baud rate: {BitConverter.ToInt32(res, 0)}");
        }
    }
}
