/*
 * Command that makes the clock play its tones; the parameterless constructor sends the one-byte
 * PlayTonesRequest.Default.
 */
namespace Fabric.JobClock.Commanding
{
    public class PlayTonesCommand : Command
    {
        public PlayTonesCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public PlayTonesCommand()
            : this(PlayTonesRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            // The clock beeps and acknowledges; there is no reply data.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        /// <summary>
        /// The packet content is ignored: receiving it completes the command with an empty
        /// PlayTonesResponse.
        /// </summary>
        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = PlayTonesResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
