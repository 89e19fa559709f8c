/*
 * Requests configuration data and waits for 39 bytes (20 + 19) after the ACK. Command.Receive
 * gathers them across notifications, then ProcessPacket hands exactly that block to
 * GetConfiguration2Response.FromBytes and marks the command complete.
 */
namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for GetConfiguration2Command
    /// </summary>
    public class GetConfiguration2Command : Command
    {
        public GetConfiguration2Command(ICommandRequest request)
        {
            Request = request;
        }

        public GetConfiguration2Command() : this(GetConfiguration2Request.Default)
        {
        }

        public override int ResponseByteCount => 20 + 19;

        public override bool HasAck => true;

        public override void ProcessPacket(byte[] bytes)
        {
            Response = GetConfiguration2Response.FromBytes(bytes);
            IsComplete = true;
        }
    }
}
