/*
 * Contract for a JobClock link. Connect, Invoke and Disconnect return tasks to await, State gives
 * the current connection phase, and StateChanged announces changes to it.
 */
using System;
using System.Threading.Tasks;
using Fabric.JobClock.Commanding;

namespace Fabric.JobClock.Connecting
{
    /// <summary>
    /// Finds, connects to and talks with a JobClock.
    /// </summary>
    public interface IConnector
    {
        State State { get; }

        bool IsAvailable { get; }

        bool IsOn { get; }

        bool IsConnected { get; }

        Task Cancel();

        void WarmUp();

        Task Connect();

        Task<ICommandResponse> Invoke(Command command);

        Task Disconnect();

        event EventHandler<StateChangedEventArgs> StateChanged;
    }
}
