using Fabric.Base;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.BluetoothLE.Core.EventArgs;
using System;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for Commander
    /// </summary>
    class Commander
    {
        private Command _command;
        private IBluetoothLE _bluetooth;
        private TaskCompletionSource<bool> _completionSource;
        private int _executionCount = 0;
        private bool _isStarted = false;
        private IDevice _device;
        private ICharacteristic _updateCharacteristic, _writeCharacteristic;

        /// <summary>
        /// The device must already be connected; Start, not the constructor, attaches to its
        /// characteristics.
        /// </summary>
        public Commander(IDevice device)
        {
            // We don't start up or connect to the device here, since the connection process happens there already. 
            // This class is intended to sort of be the bridge between the reactive interface and bluetooth and handle
            // coordination between processes there.
            // One characteristic is used to update with notification (generally) where commands are executed confirmed via
            // notifications, and another is used for writing commands.
            _device = device;
        }

        /// <summary>
        /// Whatever is needed to start up the Commander process
        /// </summary>
        public async Task Start(IBluetoothLE bluetooth, ICharacteristic update, ICharacteristic write)
        {
            _bluetooth = bluetooth;

            // Classic devices use blocking reads and writes instead, so no characteristics or
            // notifications are set up for them.
            if (!_device.IsClassic)
            {
                _updateCharacteristic = update;
                _writeCharacteristic = write;

                // Subscribed before starting updates so no early notification is lost.
                _updateCharacteristic.ValueUpdated += UpdateCharacteristicValueUpdated;

                await _updateCharacteristic.StartUpdatesAsync();
            }

            _isStarted = true;
        }

        /// <summary>
        /// Stop the commander and cancel any bluetooth communications
        /// </summary>
        public async Task Stop(bool isConnected)
        {
            // Stopping a commander that never started is a no-op, which OnExit relies on after a
            // failed setup.
            if (!_isStarted)
            {
                return;
            }

            if (!_device.IsClassic)
            {
                _updateCharacteristic.ValueUpdated -= UpdateCharacteristicValueUpdated;
        
                if (isConnected)
                {
                    await _updateCharacteristic.StopUpdatesAsync();
                }
            }
        }

        /// <summary>
        /// Stop and cancel the current command when all communication is lost
        /// </summary>
        public void Cancel()
        {
            JobClock.Trace.Message("Cancelling");

            _completionSource?.TrySetException(new ConnectionLostException());
        }

        /// <summary>
        /// Execute the command and return a taks which will complete when the command completes asynchronously - see Store for use
        /// </summary>
        public async Task<Commanding.ICommandResponse> Execute(Command command)
        {
            // A short pause before each command is sent.
            await Task.Delay(50);
            // Only one command may run at a time; a second concurrent Execute fails rather than
            // queueing.
            if (_command != null)
            {
                // We don't currently support queueing commands, and I am not sure we should.
                // If we did somehow we'd have a list of command and queued task completion sources
                throw new Exception("Command already running");
            }

            // Filter the received notifications through the command. They are mostly protocol, we just need the data bits.
            Trace.Message($"ExecuteBegin: {command.Request}");

            _executionCount++;
            if (_executionCount % 100 == 0)
            {
                Trace.Message($"Lifetime commands executed: {_executionCount}");
            }

            // Must be set before any write, since notifications are routed to this command as soon
            // as a reply arrives.
            _command = command;

            // Some commands write more bytes during their execution flow. Give those commands a way to write.
            if (_command is ICommandWithWriter commandWithWriter)
            {
                commandWithWriter.SetWriter(this.Write);
            }

            // Created before the write is queued so replies and errors always have a source to
            // complete.
            _completionSource = new TaskCompletionSource<bool>();

            var commandBytes = command.CommandBytes;
            if (_device.IsClassic)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        var devCommand = command.CommandBytes;
                        _device.ClassicWrite(devCommand);
                        // Reads the first byte, normally the ACK, then one byte at a time until
                        // the command reports complete.
                        var response = _device.ClassicRead(1);
                        command.Receive(response);
                        while (!command.IsComplete)
                        {
                            for (int i = 0; i < command.ResponseByteCount; i++)
                            {
                                response = _device.ClassicRead(1);
                                command.Receive(response);
                            }
                        }

                        // The null check guards against the source having been cleared once
                        // Execute has finished.
                        _completionSource?.TrySetResult(true);
                    }
                    catch (Exception exc)
                    {
                        _completionSource?.TrySetException(exc);
                    }
                });

            }
            else
            {
                _bluetooth.RunOnLEThread(async () =>
                {
                    try
                    {
                        // Write the command in chunks of at most 20 bytes
                        for (var index = 0; index < commandBytes.Length; index += 20)
                        {
                            int length = (commandBytes.Length - index) < 20 ? (commandBytes.Length - index) : 20;
                            if (!await _writeCharacteristic.WriteAsync(commandBytes.Skip(index).Take(length).ToArray()))
                            {
                                throw new CharacteristicWriteException($"Error writing {length}");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        _completionSource?.TrySetException(e);
                    }
                });


            }

            try
            {
                await _completionSource.Task;
                Trace.Message($"ExecuteEnd: {command.Response}");
                // Return the command response gotten from the main update loop
                return command.Response;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Clear out the current command whether we succeeded or failed
                _command = null;
                // Cleared so a notification that arrives late is not applied to a finished
                // command.
                _completionSource = null;
            }
        }

        /// <summary>
        /// Write an array of bytes to the remote characteristic
        /// </summary>
        private void Write(byte[] bytes)
        {
            if (_device.IsClassic)
            {
                _device.ClassicWrite(bytes);
            }
            else
            {
                _bluetooth.RunOnLEThread(() =>
                {
                    try
                    {
                        // Not awaited, so write failures that happen after this call returns are
                        // not caught here.
                        _writeCharacteristic.WriteAsync(bytes);
                    }
                    catch (Exception e)
                    {
                        _completionSource.TrySetException(e);
                    }
                });
            }
        }

        private void UpdateCharacteristicValueUpdated(object sender, CharacteristicUpdatedEventArgs args)
        {
            try
            {
                // Runs on notification; assumes a command is running.
                _command.Receive(args.Characteristic.Value);
                if (_command.IsComplete)
                {
                    _completionSource?.TrySetResult(true);
                }
            }
            catch (Exception e)
            {
                _completionSource?.TrySetException(e);
            }
        }
    }
}
