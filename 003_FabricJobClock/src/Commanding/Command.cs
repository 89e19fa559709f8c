using System.Collections.Generic;
using System.Linq;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for Command.
    /// </summary>
    public abstract class Command
    {
        private List<byte> _byteBuffer;
        private bool _acked;

        public ICommandRequest Request { get; protected set; }
        public ICommandResponse Response { get; protected set; }
        // Set this flag when a command is complete to signal the state machine to 
        // ask the command to complete with the given responses
        public bool IsComplete { get; protected set; }
        /// <summary>
        /// Built again from the request on every access.
        /// </summary>
        public byte[] CommandBytes => Request.ToBytes();
        public abstract int ResponseByteCount { get; }
        public abstract bool HasAck { get; }
        public abstract void ProcessPacket(byte[] bytes);

        protected Command()
        {
            _byteBuffer = new List<byte>();
            _acked = false;
        }

        /// <summary>
        /// May be called with any fragment size; bytes gather until a whole reply of
        /// ResponseByteCount bytes is ready.
        /// </summary>
        public void Receive(byte[] bytes)
        {
            // Take care of the actual response being just the value 0x08, which is the terminating value of the actual protocol.
            // This doesn't mean "this command will never send any more data", just that the raw value 0x08 was received. Sometimes
            // this value is sent in error, and we message about it when it happens.
            var startIndex = 0;
            if (!_acked && HasAck)
            {
                if (bytes[0] != 0x08)
                {
                    Trace.Message("BAD ACK:");
                    Trace.Message(ByteArrayExtensions.ToHexString(CommandBytes));
                    Trace.Message(ByteArrayExtensions.ToHexString(bytes));

                    // Built but never used further.
                    var test = new Dictionary<string, string>();
                    test.Add("Command", ByteArrayExtensions.ToHexString(CommandBytes));
                    test.Add("Response", ByteArrayExtensions.ToHexString(bytes));
                }

                // Consume everything up to and including the ACK
                for (startIndex = 0; startIndex < bytes.Length; startIndex++)
                {
                    if (bytes[startIndex] == 0x08)
                    {
                        startIndex++;
                        _acked = true;
                        break;
                    }
                }
            }

            // Add remaining bytes to the byte buffer
            for (var i = startIndex; i < bytes.Length; i++)
            {
                _byteBuffer.Add(bytes[i]);
            }

            // Process full packets while the command is not complete
            while (_byteBuffer.Count >= ResponseByteCount && !IsComplete)
            {
                // Get a full packet worth of data
                var responseData = new byte[ResponseByteCount];
                System.Array.Copy(_byteBuffer.ToArray(), responseData, ResponseByteCount);

                // Clear out the data we're about to process
                _byteBuffer = _byteBuffer.Skip(ResponseByteCount).ToList();

                ProcessPacket(responseData);
            }
        }
    }
}
