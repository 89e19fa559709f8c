// Stands in for Telerik's recurrence rules (Telerik.Recurrence): RRULE parsing and expansion, done by Ical.Net.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;

namespace Telerik.Recurrence
{
    public class RecurrenceOptions
    {
        public RecurrenceRule RecurrenceRule { get; set; }
        public DateTime StartDate { get; set; }
        public TimeSpan Duration { get; set; }
        public IEnumerable<DateTime> ExceptionDates { get; set; }
        public DateTime RangeStart { get; set; }
        public DateTime RangeEnd { get; set; }
    }

    public class RecurrenceItem
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }

    /// <summary>An RRULE (e.g. FREQ=WEEKLY;BYDAY=MO;UNTIL=2024-01-31T23:59:59.000Z).</summary>
    public class RecurrenceRule
    {
        private readonly RecurrencePattern _pattern;

        private RecurrenceRule(RecurrencePattern pattern) => _pattern = pattern;

        /// <summary>Reads a rule; UNTIL may be compact (20240131T235959Z) or ISO 8601 and is taken as a local time.</summary>
        public static RecurrenceRule Parse(string rule)
        {
            if (string.IsNullOrWhiteSpace(rule)) throw new FormatException("Empty recurrence rule.");
            if (rule.StartsWith("RRULE:", StringComparison.OrdinalIgnoreCase)) rule = rule.Substring(6);
            var parts = rule.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(part =>
            {
                var kv = part.Split('=', 2);
                if (kv.Length < 2 || !kv[0].Equals("UNTIL", StringComparison.OrdinalIgnoreCase)) return part;
                var until = DateTime.TryParseExact(kv[1], "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var compact)
                    ? compact
                    : DateTime.Parse(kv[1], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                return "UNTIL=" + until.ToLocalTime().ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            });
            return new RecurrenceRule(new RecurrencePattern(string.Join(";", parts)));
        }

        /// <summary>The occurrences that overlap [RangeStart, RangeEnd), without those on an exception date (a date, or a date and time).</summary>
        public IEnumerable<RecurrenceItem> ExpandRecurrence(RecurrenceOptions options)
        {
            var start = DateTime.SpecifyKind(options.StartDate, DateTimeKind.Unspecified);
            var evt = new CalendarEvent
            {
                DtStart = new CalDateTime(start, true),
                Duration = Ical.Net.DataTypes.Duration.FromTimeSpanExact(options.Duration),
            };
            evt.RecurrenceRules.Add(_pattern);
            var excluded = new HashSet<DateTime>((options.ExceptionDates ?? Enumerable.Empty<DateTime>()).Select(d => DateTime.SpecifyKind(d, DateTimeKind.Unspecified)));
            var from = new CalDateTime(DateTime.SpecifyKind(options.RangeStart - options.Duration, DateTimeKind.Unspecified), true);
            var to = new CalDateTime(DateTime.SpecifyKind(options.RangeEnd, DateTimeKind.Unspecified), true);
            foreach (var occurrence in evt.GetOccurrences(from).TakeWhileBefore(to))
            {
                var s = occurrence.Period.StartTime.Value;
                var e = s + options.Duration;
                if (excluded.Contains(s) || excluded.Contains(s.Date)) continue;
                if (e <= options.RangeStart || s >= options.RangeEnd) continue;
                yield return new RecurrenceItem { Start = s, End = e };
            }
        }
    }
}
