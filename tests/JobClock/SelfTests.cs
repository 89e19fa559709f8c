using Fabric.JobClock.Diagnostics;
using Xunit;

namespace Fabric.Tests.JobClocks;

/// <summary>
/// The product's own JobClock self-tests, run against the simulated clock through the Bluetooth LE
/// layer and the Connector.
/// </summary>
[Collection("JobClock")]
public class SelfTests
{
    [Fact]
    public async Task CommandTestsPass()
    {
        var report = await SimulatedClock.Connected(CommandTests.Run);

        // Thirteen checks, each once in every one of the ten passes.
        Assert.True(report.Items.Count == 13 && report.Items.Values.All(items => items.Count == 10), report.ToString());
        Assert.True(report.Items.Values.SelectMany(items => items).All(item => item.Result == TestResult.Pass), report.ToString());
    }

    [Fact]
    public async Task CollectionTestsPass()
    {
        var report = await SimulatedClock.Connected(CollectionTests.Run);

        var item = Assert.Single(Assert.Contains("Collection-1000", report.Items));
        Assert.True(item.Result == TestResult.Pass, report.ToString());
    }
}
