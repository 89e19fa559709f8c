using System;

namespace Fabric.JobClock;

/// <summary>
/// Extension forms of Posix, for the records and requests.
/// </summary>
public static class PosixExtensions
{
    public static DateTime FromPOSIX(this byte[] bytes, int offset = 0)
    {
        return Posix.FromPOSIX(bytes, offset);
    }

    public static uint ToPOSIX(this DateTime dateTime)
    {
        return Posix.ToPOSIX(dateTime);
    }
}
