/*
 * Exception carrying a caller-supplied message for a failed characteristic write.
 */
using System;

namespace Fabric.JobClock;

public class CharacteristicWriteException : Exception
{
    public CharacteristicWriteException(string message) : base(message) { }
}
