/*
 * Command that writes the stutter timeout, low-battery threshold and indication flags; built
 * without a request it sends SetConfigurationRequest.Default.
 */
namespace Fabric.JobClock.Commanding
{
    public class SetConfigurationCommand : Command
    {
        public SetConfigurationCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public SetConfigurationCommand()
            : this(SetConfigurationRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            // The clock only acknowledges; GetConfiguration reads the settings back.
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        /// <summary>
        /// Any packet completes the command with an empty response.
        /// </summary>
        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = SetConfigurationResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
