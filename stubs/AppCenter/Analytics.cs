// Stand-in for Microsoft.AppCenter.Analytics: keeps the tracked events in memory instead of sending them.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics;

public static class Analytics
{
    public static List<(string Name, IDictionary<string, string> Properties)> TrackedEvents { get; } = new();

    public static void TrackEvent(string name, IDictionary<string, string> properties = null)
    {
        lock (TrackedEvents)
        {
            TrackedEvents.Add((name, properties));
        }
    }
}
