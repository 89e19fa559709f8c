/*
 * Exception for a lost connection, optionally wrapping the cause under "Connection lost".
 */
using System;

namespace Fabric.JobClock;

public class ConnectionLostException : Exception
{
    public ConnectionLostException() { }

    public ConnectionLostException(Exception innerException) : base("Connection lost", innerException) { }

    public ConnectionLostException(string message) : base(message) { }
}
