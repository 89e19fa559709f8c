/*
 * Sends the factory-defaults request and finishes without waiting for data. Because
 * ResponseByteCount is 0, the first Command.Receive call, after its ACK scan, passes an empty
 * packet to ProcessPacket, which completes the command.
 */
namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for FactoryDefaultsCommand
    /// </summary>
    public class FactoryDefaultsCommand : Command
    {
        public FactoryDefaultsCommand(ICommandRequest request)
        {
            Request = request;
        }

        public FactoryDefaultsCommand() : this(FactoryDefaultsRequest.Default)
        {
        }

        public override int ResponseByteCount => 0;

        public override bool HasAck => true;

        public override void ProcessPacket(byte[] bytes)
        {
            Response = FactoryDefaultsResponse.FromBytes(bytes);
            IsComplete = true;
        }
    }
}
