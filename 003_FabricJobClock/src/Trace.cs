/*
 * Sends trace text to a replaceable delegate; does nothing while none is set and swallows any
 * exception it throws.
 */
using System;

namespace Fabric.JobClock;

public static class Trace
{
    static public Action<string> TraceImplementation { get; set; }

    static public void Message(string format)
    {
        try
        {
            TraceImplementation?.Invoke(format);
        }
        catch
        {
            //Suppress exceptions
        }
    }
}
