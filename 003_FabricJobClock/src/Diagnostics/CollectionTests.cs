/*
 * Runs an end-to-end collection check against a JobClock through a Connector. It authenticates and
 * sets the download size once. Each pass then sends a factory reset, adds a generated list of
 * touches one command at a time, and downloads them all with one GetDataCommand. It then compares
 * the download with what was sent. Each pass adds a pass or fail entry named after its touch count
 * to the returned Report, while progress and timings go to Trace.
 */
using Fabric.JobClock.Commanding;
using Fabric.JobClock.Connecting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Fabric.JobClock.Diagnostics;

public static class CollectionTests
{
    public static async Task<Report> Run(Connector connector)
    {
        var report = new Report();

        Trace.Message("Starting Collection Test");
        var totalSw = System.Diagnostics.Stopwatch.StartNew();

        await connector.Invoke(new AuthenticateCommand());
        await connector.Invoke(new SetDownloadSizeCommand());

        var r = new Random();

        var sizes = new List<int>
            {
                1000,
            };

        foreach (var count in sizes)
        {
            Trace.Message($"Pass #{sizes.IndexOf(count) + 1} of {sizes.Count}");
            Trace.Message("Resetting");
            await connector.Invoke(new FactoryDefaultsCommand());

            Trace.Message($"Generating {count} touches");
            var requests = new List<KeytabAddTouchRequest>();
            // Timestamps step one minute per touch from a fixed start; the family code is fixed
            // and IDs come from the shared Random.
            for (int i = 0; i < count; i++)
            {
                requests.Add(new KeytabAddTouchRequest
                {
                    Timestamp = new DateTime(2018, 1, 1, 12, 0, 0).AddMinutes(i),
                    KeytabFamilyCode = 0x01,
                    KeytabId = TestUtils.GenerateRandomKeytabId(r)
                });
            }

            Trace.Message("Adding to JobClock");
            for (int i = 0; i < count; i++)
            {
                await connector.Invoke(new KeytabAddTouchCommand(requests[i]));
                // Prints progress every 25 touches after the first, e.g. i = 250 of 1000 prints
                // 25%.
                if (i > 0 && i % 25 == 0)
                {
                    Trace.Message($"{(int)(((double)i / (double)count) * 100)}%");
                }
            }

            Trace.Message("Collecting");
            var sw = System.Diagnostics.Stopwatch.StartNew();
            var success = true;

            var response = (GetDataResponse)await connector.Invoke(new GetDataCommand());

            Trace.Message("Verifying");
            // Records are compared by index, so this expects the download to hold exactly these
            // touches in the order they were added.
            for (int i = 0; i < count; i++)
            {
                if (requests[i].Timestamp != response.Records[i].Timestamp ||
                    requests[i].KeytabFamilyCode != response.Records[i].FamilyCode ||
                    !requests[i].KeytabId.SequenceEqual(response.Records[i].ButtonId))
                    success = false;
            }

            var result = success ? "OK" : "FAIL";

            // The stopwatch started just before the download, so the rate covers download plus
            // verification: 1000 records in 4 s shows 250.0 rec/sec.
            Trace.Message($"Result: {result} ({(count / (sw.ElapsedMilliseconds / 1000d)).ToString("F1")} rec/sec)");

            if (success)
                report.AddPass($"Collection-{count}");
            else
                report.AddFail($"Collection-{count}");
        }

        // Total elapsed milliseconds become minutes: 90000 ms shows 1.5.
        Trace.Message($"Completed Collection Test (" + (totalSw.ElapsedMilliseconds / 1000d / 60d).ToString("N1") + " min.)");
        return report;
    }
}
