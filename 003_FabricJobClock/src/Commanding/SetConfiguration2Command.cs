/*
 * Command that writes the second configuration block to the clock; built without a request it
 * sends the factory settings from SetConfiguration2Request.Default.
 */
namespace Fabric.JobClock.Commanding
{
    public class SetConfiguration2Command : Command
    {
        public SetConfiguration2Command(ICommandRequest request)
        {
            this.Request = request;
        }

        public SetConfiguration2Command()
            : this(SetConfiguration2Request.Default)
        {
        }

        public override int ResponseByteCount
        {
            // The clock only acknowledges; GetConfiguration2 reads the settings back.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        /// <summary>
        /// Completes on any packet with an empty response; the bytes are not read.
        /// </summary>
        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = SetConfiguration2Response.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
