/*
 * Exception for a failed invoke; wrapping a cause prefixes its message with "Invoke failed: ".
 */
using System;

namespace Fabric.JobClock
{
    public class InvokeFailedException : Exception
    {
        public InvokeFailedException() { }

        public InvokeFailedException(Exception innerException) : base("Invoke failed: " + innerException.Message, innerException) { }

        public InvokeFailedException(string message) : base(message) { }
    }
}
