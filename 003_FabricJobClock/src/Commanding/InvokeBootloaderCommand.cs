/*
 * Sends the bootloader request and declares an acknowledgement but no response bytes. The first
 * packet handled, whatever its contents, produces an empty InvokeBootloaderResponse and completes
 * the command.
 */
namespace Fabric.JobClock.Commanding
{
    public class InvokeBootloaderCommand : Command
    {
        public InvokeBootloaderCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public InvokeBootloaderCommand()
            : this(InvokeBootloaderRequest.Default)
        {
        }

        public override int ResponseByteCount
        {
            get { return 0; }
        }

        public override bool HasAck
        {
            get { return true; }
        }

        public override void ProcessPacket(byte[] bytes)
        {
            this.Response = InvokeBootloaderResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
