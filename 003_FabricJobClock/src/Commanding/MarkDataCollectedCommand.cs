/*
 * Command that makes the clock mark its stored records collected, sending
 * MarkDataCollectedRequest.Default when built without a request.
 */
namespace Fabric.JobClock.Commanding
{
    public class MarkDataCollectedCommand : Command
    {
        public MarkDataCollectedCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public MarkDataCollectedCommand()
            : this(MarkDataCollectedRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            // The clock only acknowledges; uncollected downloads are empty afterwards.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        /// <summary>
        /// Any packet completes the command; its bytes are not inspected.
        /// </summary>
        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = MarkDataCollectedResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
