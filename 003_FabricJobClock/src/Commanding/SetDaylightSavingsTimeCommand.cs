/*
 * Sends a daylight-saving rule set to the clock and finishes once the clock acknowledges it. The
 * first packet processed completes the command.
 */
namespace Fabric.JobClock.Commanding
{
    public class SetDaylightSavingsTimeCommand : Command
    {
        public SetDaylightSavingsTimeCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        /// <summary>
        /// Sends SetDaylightSavingsTimeRequest.Default, so a bare command turns transitions off.
        /// </summary>
        public SetDaylightSavingsTimeCommand()
            : this(SetDaylightSavingsTimeRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            // The clock only acknowledges; GetDaylightSavingsTime reads the rules back.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = SetDaylightSavingsTimeResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
