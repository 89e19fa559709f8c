using System;

namespace Fabric.JobClock.Commanding
{
    /// <summary>
    /// A command that writes more bytes to the device while it runs; the Commander hands it the
    /// writer before the command is sent.
    /// </summary>
    public interface ICommandWithWriter
    {
        void SetWriter(Action<byte[]> writer);
    }
}
