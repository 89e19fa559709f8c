using Fabric.Blazor.Host;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.Controls;
using Xunit;

namespace Fabric.Tests.Blazor;

public class HostPageTests
{
    /// <summary>The platform's named font sizes (BlazorPage's banner uses "Micro"), which MAUI's Android side provides.</summary>
    class FontSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
    {
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 20, _ => 14,
        };
    }

    static HostPageTests() => DependencyService.Register<Microsoft.Maui.Controls.Internals.IFontNamedSizeService, FontSizes>();

    /// <summary>BlazorPage's web view serves the host page, with the app's scripts and Main at #app, and the Blazor script.</summary>
    [Fact]
    public async Task BlazorPageServesHostPageWithMain()
    {
        var page = new BlazorPage("/timecard", new HostAccess());
        var view = ((Layout)page.Content).Children.OfType<BlazorWebView>().Single();
        var root = Assert.Single(view.RootComponents);
        Assert.Equal((typeof(Main), "#app", "/timecard"), (root.ComponentType, root.Selector, root.Parameters[nameof(Main.StartPath)]));

        var url = await view.StartAsync();
        try
        {
            using var http = new HttpClient { BaseAddress = url };
            var document = await http.GetStringAsync("/timecard");
            foreach (var function in new[] { "getHistoryLength", "setImage", "hideImage", "enablePanZoom", "makeDateInputsReadOnly" })
                Assert.Contains($"window.{function} =", document);
            Assert.Contains("_framework/blazor.web.js", document);
            Assert.Contains("<div id=\"app\"><!--Blazor:", document);
            Assert.True((await http.GetAsync("/_framework/blazor.web.js")).IsSuccessStatusCode);
            Assert.True((await http.PostAsync("/_blazor/negotiate?negotiateVersion=1", null)).IsSuccessStatusCode);
            Assert.True((await http.GetAsync("/_content/Fabric.Blazor.UI/images/ic_timer.png")).IsSuccessStatusCode);
        }
        finally
        {
            await view.StopAsync();
        }
    }
}
