/*
 * Reads one block of custom configuration: the default request asks for block 0 and the
 * acknowledged reply is declared as 62 bytes. The first packet is stored whole in a
 * GetCustomConfigurationResponse, which completes the command.
 */
namespace Fabric.JobClock.Commanding
{
    public class GetCustomConfigurationCommand : Command
    {
        public GetCustomConfigurationCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public GetCustomConfigurationCommand()
            : this(GetCustomConfigurationRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            get { return 62; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = GetCustomConfigurationResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
