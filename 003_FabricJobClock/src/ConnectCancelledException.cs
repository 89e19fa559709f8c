/*
 * Exception for a cancelled connect; wrapping a cause sets the message to "Cancelled".
 */
using System;

namespace Fabric.JobClock
{

    public class ConnectCancelledException : Exception
    {
        public ConnectCancelledException() { }

        public ConnectCancelledException(Exception innerException) : base("Cancelled", innerException) { }

        public ConnectCancelledException(string message) : base(message) { }
    }
}
