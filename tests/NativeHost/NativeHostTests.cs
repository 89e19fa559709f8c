using Fabric.Stubs.NativeHost;
using Fabric.Stubs.Server;
using Xunit;

namespace Fabric.Tests.NativeHost;

/// <summary>Alone: the host creates the one application of the process.</summary>
[CollectionDefinition(nameof(NativeHostTests), DisableParallelization = true)]
public class NativeHostCollection;

/// <summary>The program as started here: the host, driven by script lines, against the stand-in server on a free port.</summary>
[Collection(nameof(NativeHostTests))]
public class NativeHostTests
{
    [Fact]
    public async Task Script_SignsIn_ClocksInAndOut_AndTheTimeCardShowsTheNewRecord_AndABlazorRouteIsServed()
    {
        await using var server = ServerApp.Build("--port=0");
        await server.StartAsync();
        var output = new StringWriter();
        string timeCard = null, hostPage = null;

        // Off the test runner's context, as the app's own work runs on a device.
        await Task.Run(async () =>
        {
            using var host = new Host(new Uri(server.Urls.First()).Authority, Path.Combine(AppContext.BaseDirectory, "seed.json"),
                Path.Combine(AppContext.BaseDirectory, "device.json"), output);
            host.Start();
            foreach (var line in new[]
            {
                "screen SignIn", "tap button1", "tap button1", "tap button1", "tap button1", "tap signInImageButton",
                "tap goTextView", "tap positive", "tap allow", "tap positive", "tap allow", "tap stopTextView", "screen TimeCard",
            })
                host.Run(line);

            // The time card loads from the server; a day with records gets its collapse arrow.
            for (int i = 0; i < 50 && timeCard?.Contains("collapseImage") != true; i++)
            {
                host.Run("wait 0.2");
                timeCard = Dump(host, output);
            }
            host.Run("tap header_view");
            timeCard = Dump(host, output);
            host.Run("blazor /");
            hostPage = await new HttpClient().GetStringAsync(output.ToString().Split('\n').Last(l => l.StartsWith("blazor / ")).Split(' ')[2].Trim());
        });

        var log = output.ToString();
        Assert.Contains("host: signed in Dana Okafor", log);
        Assert.Contains("host: Dana Okafor clocked in at Harbor Point Apartments on Framing", log);
        Assert.Contains("host: Dana Okafor clocked out", log);
        Assert.StartsWith("screen TimeCard", timeCard);
        Assert.Contains("locationLabel TextView \"Harbor Point Apartments\"", timeCard);
        Assert.Contains("costCenterLabel TextView \"Framing\"", timeCard);
        Assert.Contains("<script src=\"_framework/blazor.web.js\"", hostPage);
    }

    static string Dump(Host host, StringWriter output)
    {
        var mark = output.ToString().Length;
        host.Run("dump");
        return output.ToString()[mark..];
    }
}
