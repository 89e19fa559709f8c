/*
 * Collects the test outcomes and trace text for one diagnostic run. Outcomes are grouped by test
 * name, and each one added is also written as a line through Trace. ToString gives a pass or
 * failure summary followed by the full captured log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Fabric.JobClock.Diagnostics
{
    public class Report
    {
        private readonly StringBuilder _log;

        public Dictionary<string, List<ReportItem>> Items { get; set; }

        public Report()
        {
            Items = new Dictionary<string, List<ReportItem>> ();
            _log  = new StringBuilder ();
        }

        public void AddLog(string entry)
        {
            _log.AppendLine (entry);
        }

        private void AddItem(string test, TestResult result, string details)
        {
            // A name seen again, such as on each of the ten passes, adds to its existing list
            // instead of replacing it.
            if (!Items.ContainsKey (test)) Items[test] = new List<ReportItem> ();

            Items[test].Add (new ReportItem { Result = result, Details = details });
            // While Trace is routed to AddLog, this line also lands in _log, so the log lists each
            // result in order.
            if (details == null) Trace.Message ($"{test}: {result}");
            else Trace.Message ($"{test}: {result} ({details})");
        }

        public void AddPass(string test, string details = null)
        {
            AddItem (test, TestResult.Pass, details);
        }

        public void AddFail(string test, string details = null)
        {
            AddItem (test, TestResult.Fail, details);
        }

        public override string ToString()
        {
            var totalFail = 0;
            foreach (var key in Items.Keys)
            {
                var fail = Items[key].Count (x => x.Result == TestResult.Fail);
                totalFail += fail;
            }
            // With no failures it returns only "Passed" and the log; pass counts per test are not
            // shown.
            if (totalFail == 0)
                return "Passed" + Environment.NewLine + _log.ToString ();

            // Example: two failed Authenticate items give the line "  Authenticate:2"; tests with
            // no failures are left out.
            var sb = new StringBuilder ("Failed:\n");
            foreach (var key in Items.Keys)
            {
                var fail = Items[key].Count (x => x.Result == TestResult.Fail);
                if (fail > 0) sb.Append ($"  {key}:{fail}\n");
            }

            return sb.ToString () + Environment.NewLine + _log.ToString ();
        }
    }

    public class ReportItem
    {
        public TestResult Result { get; set; }

        public string Details { get; set; }
    }
}
