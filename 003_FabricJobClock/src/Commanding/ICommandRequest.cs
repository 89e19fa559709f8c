namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// A request a command sends: its bytes, opcode first.
    /// </summary>
    public interface ICommandRequest
    {
        byte[] ToBytes();
    }
}
