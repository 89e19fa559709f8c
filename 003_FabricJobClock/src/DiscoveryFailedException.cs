/*
 * Exception for failed discovery, optionally wrapping the cause under the message "Discovery
 * failed".
 */
using System;

namespace Fabric.JobClock;

public class DiscoveryFailedException : Exception
{
    public DiscoveryFailedException() { }

    public DiscoveryFailedException(Exception innerException) : base("Discovery failed", innerException) { }

    public DiscoveryFailedException(string message) : base(message) { }
}
