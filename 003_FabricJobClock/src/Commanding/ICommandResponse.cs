namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// Marks the decoded reply of a command; callers cast it to the command's response type.
    /// </summary>
    public interface ICommandResponse
    {
    }
}
