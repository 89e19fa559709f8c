namespace Fabric.JobClock.Commanding
{
    public class SetTimeCommand : Command
    {
        public SetTimeCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public override int ResponseByteCount
        {
            // The clock only acknowledges; the new time shows in the next Authenticate.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = SetTimeResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
