/*
 * Command that writes one 62-byte custom configuration block; it has no parameterless constructor,
 * so the caller always supplies the request.
 */
namespace Fabric.JobClock.Commanding
{
    public class SetCustomConfigurationCommand : Command
    {
        public SetCustomConfigurationCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public override int ResponseByteCount
        {
            // The clock only acknowledges; GetCustomConfiguration reads the block back.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        /// <summary>
        /// The packet is not read; receiving it completes the command.
        /// </summary>
        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = SetCustomConfigurationResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
