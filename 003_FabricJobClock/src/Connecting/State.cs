namespace Fabric.JobClock.Connecting
{
    /// <summary>
    /// The public connection state, one per internal state (see Context.CurrentState).
    /// </summary>
    public enum State
    {
        Disconnected,
        Discovering,
        Connecting,
        Connected,
        Disconnecting
    }
}
