/*
 * Checks that BlazorPage hosts Main in a BlazorWebView and that the view's server runs it over
 * Blazor Server. The test inspects the page's single web view and root component, starts the view,
 * and fetches the host page and two static files over HTTP. It then does what the Blazor script
 * would: it connects to _blazor over SignalR with BlazorPack, starts a circuit, adds the root
 * component from the page's marker, and waits for a render batch of the start page. The view is
 * stopped at the end whatever the outcome.
 */
using System.Buffers;
using System.Text;
using System.Text.RegularExpressions;
using Fabric.Blazor.Host;
using Fabric.Services;
using Fabric.Services.LoaderService;
using Fabric.Tests.Services;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.SignalR.Protocol;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Fabric.Tests.ViewModels;
using Xunit;

namespace Fabric.Tests.Blazor;

public class HostPageTests
{
    /// <summary>MAUI's Android side (the platform stand-in) provides the named font sizes BlazorPage's banner uses.</summary>
    static HostPageTests() => System.Runtime.CompilerServices.RuntimeHelpers.RunModuleConstructor(typeof(Microsoft.Maui.Platform.MauiPlatformView).Module.ModuleHandle);

    /// <summary>The browser's side of Blazor Server: MessagePack under the name the Blazor script uses.</summary>
    class BlazorPack : IHubProtocol
    {
        /// <summary>
        /// Everything is handed to SignalR's MessagePack protocol except the name; the handshake
        /// picks a protocol by name, and the Blazor hub offers its binary one as blazorpack.
        /// </summary>
        readonly MessagePackHubProtocol _inner = new();
        public string Name => "blazorpack";
        public int Version => _inner.Version;
        public TransferFormat TransferFormat => TransferFormat.Binary;
        public bool IsVersionSupported(int version) => _inner.IsVersionSupported(version);
        public bool TryParseMessage(ref ReadOnlySequence<byte> input, IInvocationBinder binder, out HubMessage message) => _inner.TryParseMessage(ref input, binder, out message);
        public void WriteMessage(HubMessage message, IBufferWriter<byte> output) => _inner.WriteMessage(message, output);
        public ReadOnlyMemory<byte> GetMessageBytes(HubMessage message) => _inner.GetMessageBytes(message);
    }


    /// <summary>
    /// BlazorPage's web view serves the host page (the app's scripts, Main at #app, the Blazor
    /// script), and a browser's circuit renders Main's start page with the app's services.
    /// </summary>
    [Fact]
    public async Task BlazorPageServesMainOverBlazorServer()
    {
        var app = new ServiceCollection();
        app.AddSingleton<IAppPrefsAccess>(new MemoryPrefs());
        app.AddTransient<IAppPrefsService, AppPrefsService>();
        app.AddTransient<IDateTimeService, FixedClock>();
        app.AddTransient<ILocalizationService, LocalizationService>();
        app.AddSingleton<ILoaderService, LoaderService>();
        app.AddSingleton(Fake<IProvisioningService>.New().Instance);
        app.AddMauiBlazorWebView();
        var page = new BlazorPage("/", new HostAccess());
        // The page's content must be a Layout with exactly one BlazorWebView among its children;
        // Single throws otherwise.
        var view = ((Layout)page.Content).Children.OfType<BlazorWebView>().Single();
        var root = Assert.Single(view.RootComponents);
        // Type, selector and StartPath are compared as one tuple, so a failure shows all three.
        Assert.Equal((typeof(Main), "#app", "/"), (root.ComponentType, root.Selector, root.Parameters[nameof(Main.StartPath)]));

        var url = await view.StartAsync();
        try
        {
            using var http = new HttpClient { BaseAddress = url };
            var document = await http.GetStringAsync("/");
            foreach (var function in new[] { "getHistoryLength", "setImage", "hideImage", "enablePanZoom", "makeDateInputsReadOnly" })
                Assert.Contains($"window.{function} =", document);
            Assert.Contains("_framework/blazor.web.js", document);
            Assert.True((await http.GetAsync("/_framework/blazor.web.js")).IsSuccessStatusCode);
            Assert.True((await http.GetAsync("/_content/Fabric.Blazor.UI/images/ic_timer.png")).IsSuccessStatusCode);

            // What blazor.web.js does: start a circuit, then add the root component of the marker at #app.
            var marker = Regex.Match(document, "<div id=\"app\"><!--Blazor:(\\{.*?\\})-->").Groups[1].Value;
            var builder = new HubConnectionBuilder().WithUrl(new Uri(url, "_blazor"));
            builder.Services.AddSingleton<IHubProtocol>(new BlazorPack());
            await using var circuit = builder.Build();
            // Continuations run asynchronously, so the test's await does not resume inside
            // SignalR's handler.
            var rendered = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            circuit.On<long, byte[]>("JS.RenderBatch", async (batch, bytes) =>
            {
                // Each batch is acknowledged with its id and no error; the server holds back
                // further batches while too many go unacknowledged.
                await circuit.SendAsync("OnRenderCompleted", batch, null);
                var text = Encoding.UTF8.GetString(bytes);
                // The batch is binary but its strings are UTF-8, so a plain search finds the
                // "Menu" label; only the first batch with it completes the task.
                if (text.Contains("Menu")) rendered.TrySetResult(text);
            });
            await circuit.StartAsync();
            // StartCircuit takes the base uri, the current uri, no component records and no saved
            // state, and returns the circuit id, or null if it refuses.
            Assert.NotNull(await circuit.InvokeAsync<string>("StartCircuit", url.ToString(), url.ToString(), "[]", ""));
            await circuit.SendAsync("UpdateRootComponents", "{\"batchId\":1,\"operations\":[{\"type\":\"add\",\"ssrComponentId\":1,\"marker\":" + marker + "}]}", "");

            var batch = await rendered.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Contains("title-bar", batch);
            Assert.DoesNotContain("blazor-error-boundary", batch);
        }
        finally
        {
            // Stopped in finally so the view's server does not outlive a failing assertion.
            await view.StopAsync();
        }
    }
}
