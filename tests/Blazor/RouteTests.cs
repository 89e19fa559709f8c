using System.Text.RegularExpressions;
using Fabric.Blazor.UI.Shared;
using Microsoft.AspNetCore.Components;
using Xunit;
using Xunit.Abstractions;

namespace Fabric.Tests.Blazor;

public class RouteTests(ITestOutputHelper output)
{
    /// <summary>Every route template of the pages, its parameters filled with values of their constraint's type.</summary>
    public static IEnumerable<object[]> Routes() => typeof(MainLayout).Assembly.GetTypes()
        .SelectMany(t => t.GetCustomAttributes(typeof(RouteAttribute), false).Cast<RouteAttribute>())
        .Select(r => Regex.Replace(r.Template, @"\{(\w+)(?::(\w+))?\}", m => m.Groups[2].Value switch
        {
            "guid" => "e0000000-0000-4000-8000-000000000002",
            "datetime" => "2026-03-02",
            "int" => "1",
            _ => "2026-03-02",
        }))
        .Distinct().OrderBy(x => x).Select(x => new object[] { x });

    [Theory]
    [MemberData(nameof(Routes))]
    public void EveryRouteRendersWithoutError(string url)
    {
        Fabric.Base.LogHost.Sink = line => { try { output.WriteLine(line); } catch { } };
        using var host = new BlazorHost();
        var page = host.Open(url);
        Thread.Sleep(300);
        output.WriteLine(page.Markup.Length > 3000 ? page.Markup[..3000] : page.Markup);
        Assert.DoesNotContain("blazor-error-boundary", page.Markup);
        Assert.DoesNotContain("not found", page.Markup);
    }
}
