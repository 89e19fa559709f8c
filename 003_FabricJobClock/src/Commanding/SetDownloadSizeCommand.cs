/*
 * Tells the clock how many records to send before it waits for a LimitAck. The command expects
 * only an ACK and completes on the first packet it processes.
 */
namespace Fabric.JobClock.Commanding
{
    public class SetDownloadSizeCommand : Command
    {
        public SetDownloadSizeCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        /// <summary>
        /// Sends int.MaxValue records as the limit, so the clock never pauses.
        /// </summary>
        public SetDownloadSizeCommand()
            : this(SetDownloadSizeRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            // The clock only acknowledges; later downloads pause after RecordCount records.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = SetDownloadSizeResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
