/*
 * Converts between DateTime and POSIX seconds since the Unix epoch; buffer overloads read four
 * bytes as an unsigned value in machine byte order.
 */
using System;

namespace Fabric.JobClock;

public static class Posix
{
    public static DateTime FromPOSIX(uint seconds)
    {
        return new DateTime(1970, 1, 1).AddSeconds(seconds);
    }

    public static DateTime FromPOSIX(byte[] buffer)
    {
        return FromPOSIX((BitConverter.ToUInt32(buffer, 0)));
    }

    public static DateTime FromPOSIX(byte[] buffer, int startIndex)
    {
        return FromPOSIX((BitConverter.ToUInt32(buffer, startIndex)));
    }

    public static uint ToPOSIX(DateTime dateTime)
    {
        // Convert.ToUInt32 rounds to the nearest second and throws OverflowException before the
        // epoch or past the uint range.
        return Convert.ToUInt32((dateTime - new DateTime(1970, 1, 1)).TotalSeconds);
    }
}
