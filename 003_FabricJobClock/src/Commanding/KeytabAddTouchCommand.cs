/*
 * Sends a keytab add-touch request, using Default when none is given, and declares an
 * acknowledgement but no response bytes. It completes on the first packet after passing that
 * packet to KeytabAddTouchResponse.FromBytes.
 */
namespace Fabric.JobClock.Commanding
{
    public class KeytabAddTouchCommand : Command
    {
        public KeytabAddTouchCommand(ICommandRequest request)
        {
            this.Request = request;
        }

        public KeytabAddTouchCommand()
            : this(KeytabAddTouchRequest.Default)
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
            this.Response = KeytabAddTouchResponse.FromBytes(bytes);
            this.IsComplete = true;
        }
    }
}
