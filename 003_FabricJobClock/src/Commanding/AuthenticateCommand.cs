/*
 * Runs the authenticate exchange. It sends AuthenticateRequest.Default unless given another
 * request. Once Command.Receive has consumed the 0x08 ACK and buffered 8 bytes, it decodes them
 * into an AuthenticateResponse and marks the command complete.
 */
namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Summary description for AuthenticateCommand
    /// </summary>
    public class AuthenticateCommand : Command
    {
        public AuthenticateCommand(ICommandRequest request)
        {
            Request = request;
        }

        public AuthenticateCommand() : this(AuthenticateRequest.Default)
        {
        }

        public override int ResponseByteCount => 8;

        public override bool HasAck => true;

        public override void ProcessPacket(byte[] bytes)
        {
            Response = AuthenticateResponse.FromBytes(bytes);
            IsComplete = true;
        }
    }
}
