/*
 * Formats a signed TimeSpan as a compact hours, minutes and seconds string for the time clock.
 */
using System;

namespace Fabric.ViewModels.TimeClock
{
    public static class TimeClockUtils
    {
        public static string FormatDuration(TimeSpan timeSpan)
        {
            // The sign is taken from the total and reapplied at the end, so the parts are computed
            // from the absolute value.
            var isNegative = timeSpan.TotalSeconds < 0;

            var totalSeconds = Math.Abs(timeSpan.TotalSeconds);
            var hours = (int)(totalSeconds / 3600);
            totalSeconds -= hours * 3600;
            var minutes = (int)(totalSeconds / 60);
            totalSeconds -= minutes * 60;

            string formattedDuration;
            // Units are dropped only from the left. For example, 3605 s gives "1h 0m 5s", 125 s
            // gives "2m 5s", -45 s gives "-45s" and zero gives "0s". Fractional seconds are
            // truncated.
            if (hours > 0)
            {
                formattedDuration = $"{hours}h {minutes}m {(int)totalSeconds}s";
            }
            else if (minutes > 0)
            {
                formattedDuration = $"{minutes}m {(int)totalSeconds}s";
            }
            else
            {
                formattedDuration = $"{(int)totalSeconds}s";
            }

            if (isNegative)
            {
                formattedDuration = "-" + formattedDuration;
            }

            return formattedDuration;
        }
    }
}
