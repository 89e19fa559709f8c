/*
 * Exception for an invalid acknowledgement, always with the message "Invalid ACK".
 */
using System;

namespace Fabric.JobClock;

public class InvalidAckException : Exception
{
    public InvalidAckException() : base("Invalid ACK") { }
}
