/*
 * Exception for a failed connect, optionally wrapping the cause under "Connect failed".
 */
using System;

namespace Fabric.JobClock
{
    public class ConnectFailedException : Exception
    {
        public ConnectFailedException() { }

        public ConnectFailedException(Exception innerException) : base("Connect failed", innerException) { }

        public ConnectFailedException(string message) : base(message) { }
    }
}
