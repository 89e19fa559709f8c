/*
 * Reads the daylight saving schedule: the default request is sent and a twelve-byte acknowledged
 * reply is declared, matching what GetDaylightSavingsTimeResponse.FromBytes indexes. The first
 * packet is decoded and ends the command.
 */
namespace Fabric.JobClock.Commanding
{
    public class GetDaylightSavingsTimeCommand : Command
    {
        public GetDaylightSavingsTimeCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public GetDaylightSavingsTimeCommand()
            : this(GetDaylightSavingsTimeRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            get { return 12; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = GetDaylightSavingsTimeResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
