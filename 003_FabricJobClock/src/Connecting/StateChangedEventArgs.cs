/*
 * Carries the public State value that StateChanged subscribers receive after each transition.
 */
using System;

namespace Fabric.JobClock.Connecting
{
    public class StateChangedEventArgs : EventArgs
    {
        public State State { get; set; }
    }
}
