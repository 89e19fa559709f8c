/*
 * Static helpers for job clock sessions stored on the device. They report the assembly version,
 * check for stored clock data, build XML for unsent sessions, mark sessions sent and prune old
 * synced ones. Each data helper resolves its provider from the container on every call rather than
 * holding it. The XML builder logs any exception and returns an empty string.
 */
using Fabric.Base;
using static Fabric.Base.Ioc;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.JobClock;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Mobile.Sync
{
    public static class SyncHelpers
    {
        public static string GetLibraryVersion()
        {
            // The version of the assembly this code is built into, in the dotted form that
            // Version.ToString produces.
            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            return version;
        }

        public static bool HasJobClockLE()
        {
            var jobClockLocalDataProvider = Container.GetService<IJobClockLocalDataProvider>();

            return jobClockLocalDataProvider.HasJobClockLE();
        }

        public static void RemoveSyncedSessions()
        {
            var sessionService = Container.GetService<IJobClockSessionLocalDataProvider>();

            // Synced sessions older than 21 days before the current local time are removed: run at
            // noon, the cutoff is noon three weeks earlier.
            sessionService.RemoveSynced(DateTime.Now.AddDays(-21));
        }

        public static void SetSessionsSent()
        {
            var sessionService = Container.GetService<IJobClockSessionLocalDataProvider>();

            sessionService.SetSent();
        }

        public static bool HasUnsentSessions()
        {
            var sessionService = Container.GetService<IJobClockSessionLocalDataProvider>();

            // True when at least one stored session is not marked sent; an empty store gives
            // false.
            return sessionService.Get().Any(x => !x.IsSent);
        }

        /// <summary>
        /// Builds one session element per unsent session, with no enclosing root, so two unsent
        /// sessions give two sibling elements. Each session gets a freshly generated GUID, so two
        /// calls over the same data produce different identifiers.
        /// </summary>
        public static string GetUnsentSessionXml(string deviceNickname, string appVersion, string collectorType)
        {
            try
            {
                var sessionService = Container.GetService<IJobClockSessionLocalDataProvider>();

                var stringbuilder = new StringBuilder();

                // Iterate through the sessions
                foreach (var item in sessionService.Get().Where(x => !x.IsSent))
                {
                    // The "s" format writes a sortable timestamp, year first with a T before the
                    // time and no time zone.
                    stringbuilder.Append("<session guid=\"" + Guid.NewGuid() + "\"" + " date=\"" + item.Timestamp.ToString("s") + "\"" + ">");
                    stringbuilder.Append("<collector type=\"" + collectorType + "\" date=\"" + item.Timestamp.ToString("s") + "\">");
                    // Name and version
                    stringbuilder.Append("<name>" + EncodeForXml(deviceNickname) + "</name>");
                    stringbuilder.Append("<version>" + appVersion + "</version>");
                    stringbuilder.Append("</collector>");
                    // Clock
                    stringbuilder.Append("<clock type=\"" + TypeNameForJobClock(item.Serial) + "\" date=\"" + item.Clock.ToString("s") + "\">");
                    // Serial
                    stringbuilder.Append("<serialNumber>" + item.Serial + "</serialNumber>");
                    // Voltage is in the 0 - 3.3 range and we map it to the 0 - 255 range of the DASV unit.
                    stringbuilder.Append("<voltage>" + ((int)(item.Voltage / 3.3 * 255)).ToString() + "</voltage>");
                    stringbuilder.Append("<firmware>" + item.FirmwareVersion + "</firmware>");
                    stringbuilder.Append("<model>" + item.Model + "</model>");
                    stringbuilder.Append("<hardware>" + item.HardwareVersion + "</hardware>");
                    stringbuilder.Append("</clock>");
                    // Raw Data
                    stringbuilder.Append("<rawEvents type=\"JobClock\">");
                    // Each record becomes one raw event carrying its own timestamp and keytab
                    // serial. A session with no records yields an empty rawEvents element.
                    foreach (var record in item.Records)
                    {
                        stringbuilder.Append("<rawEvent date=\"" + record.Timestamp.ToString("s") + "\">");
                        stringbuilder.Append("<entityID>" + record.KeytabSerial + "</entityID>");
                        stringbuilder.Append("</rawEvent>");
                    }
                    stringbuilder.Append("</rawEvents>");

                    stringbuilder.Append("</session>");
                }

                return stringbuilder.ToString();
            }
            catch(Exception e)
            {
                // A failure partway through discards the text built so far, so the caller receives
                // either the whole document or an empty string.
                LogHost.Default.Error(e, $"DASV:{e.Message}");

                return string.Empty;
            }
        }

        static string TypeNameForJobClock(string serialNumber)
        {
            // An ordinal check of the first character: serials beginning with 6 get the first type
            // name and all others the second. A null serial throws here, and the builder's handler
            // catches it.
            return serialNumber.StartsWith("6", StringComparison.Ordinal) ? "JobClock Hornet" : "JobClock/EX";
        }

        static string EncodeForXml(string s)
        {
            // Replaces the five XML-reserved characters with entity references and copies
            // everything else, so A & B's becomes A &amp; B&apos;s. A null string throws at its
            // Length.
            var sb = new StringBuilder();

            for (var i = 0; i < s.Length; i++)
            {
                switch (s[i])
                {
                    case '&':
                        sb.Append("&amp;");
                        break;
                    case '"':
                        sb.Append("&quot;");
                        break;
                    case '\'':
                        sb.Append("&apos;");
                        break;
                    case '<':
                        sb.Append("&lt;");
                        break;
                    case '>':
                        sb.Append("&gt;");
                        break;
                    default:
                        sb.Append(s[i]);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
