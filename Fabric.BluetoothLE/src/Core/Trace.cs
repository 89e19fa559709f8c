using System;

namespace Fabric.BluetoothLE.Core;

/// <summary>
/// Where the Bluetooth layer writes its trace lines; null turns tracing off.
/// </summary>
public static class Trace
{
    public static Action<string> TraceImplementation { get; set; }

    public static void Message(string message)
    {
        try
        {
            TraceImplementation?.Invoke(message);
        }
        catch
        {
            // A failing trace sink must not break Bluetooth work.
        }
    }
}
