/*
 * Wraps a configuration read: without an argument it sends GetConfigurationRequest.Default and
 * declares a ten-byte acknowledged reply, matching the bytes FromBytes indexes. It finishes after
 * decoding the first packet into a GetConfigurationResponse.
 */
namespace Fabric.JobClock.Commanding
{
    public class GetConfigurationCommand : Command
    {
        public GetConfigurationCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public GetConfigurationCommand()
            : this(GetConfigurationRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            get { return 10; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = GetConfigurationResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
