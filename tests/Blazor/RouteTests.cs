/*
 * Renders the Blazor pages against the server of a shared ServerFixture. Routes turns every route
 * template in the UI assembly into one test url; each url is opened in a new BlazorHost, which
 * must show neither an error boundary nor the not-found text and must end at that url. A second
 * test renders each picker inside a cascading host access, calls its Open or OpenAsync, and waits
 * for k-window in the markup.
 */
using System.Text.RegularExpressions;
using Fabric.Blazor.UI.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Bunit;
using Xunit;
using Xunit.Abstractions;

namespace Fabric.Tests.Blazor;

public class RouteTests(ServerFixture server, ITestOutputHelper output) : IClassFixture<ServerFixture>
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
        using var host = new BlazorHost(server.Host);
        // The timesheet page needs a stored row, so the filled-in 1 is replaced by the id of a new
        // 8-hour entry for Dana: /timesheet/1/ becomes /timesheet/5/ when NextId gives 5.
        if (url.StartsWith("/timesheet/1/"))
            url = url.Replace("/timesheet/1/", $"/timesheet/{server.AddTimesheet(BlazorHost.Dana, new DateTime(2026, 3, 2), 8)}/");
        var page = host.Open(url);
        Thread.Sleep(400);
        output.WriteLine(page.Markup.Length > 3000 ? page.Markup[..3000] : page.Markup);
        Assert.DoesNotContain("blazor-error-boundary", page.Markup);
        Assert.DoesNotContain("nothing at this address", page.Markup);
        // The final address must be the requested one, so the index page reached it and nothing
        // navigated away.
        Assert.EndsWith(url, host.Context.Services.GetRequiredService<NavigationManager>().Uri);
    }

    /// <summary>The pickers and the signature pad, opened as their pages open them, show their window.</summary>
    [Theory]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.EmployeePicker.EmployeePicker))]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.LocationPicker.LocationPicker))]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.CostCodePicker.CostCodePicker))]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.EquipmentPicker.EquipmentPicker))]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.DatePicker.DatePicker))]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.FieldNotes.WhoWhatWherePicker))]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.Expenses.ExpenseTypePicker))]
    [InlineData(typeof(Fabric.Blazor.UI.Pages.Approvals.ApprovalSignature))]
    public void PickersOpenTheirWindows(Type picker)
    {
        using var host = new BlazorHost(server.Host);
        IComponent instance = null;
        var page = host.Context.Render(b =>
        {
            b.OpenComponent<CascadingValue<Fabric.Blazor.UI.IBlazorHostAccess>>(0);
            b.AddComponentParameter(1, "Value", host.Host);
            b.AddComponentParameter(2, "ChildContent", (RenderFragment)(c =>
            {
                c.OpenComponent(0, picker);
                c.AddComponentReferenceCapture(1, r => instance = (IComponent)r);
                c.CloseComponent();
            }));
            b.CloseComponent();
        });
        Assert.DoesNotContain("k-window", page.Markup);

        page.InvokeAsync(() =>
        {
            var open = picker.GetMethod("Open") ?? picker.GetMethod("OpenAsync");
            var summary = new Fabric.Model.DataObjects.PayPeriodApprovalSummary { Employee = new Fabric.Model.DataObjects.EmployeeV2 { Id = BlazorHost.Luis }, Problems = [] };
            // An Open that takes a parameter gets an approval summary for Luis with no problems; a
            // method returning void gives null here, so a completed task is awaited instead.
            return open.Invoke(instance, open.GetParameters().Length == 0 ? null : new object[] { summary }) as Task ?? Task.CompletedTask;
        }).GetAwaiter().GetResult();
        // Retries the check until the markup shows the window or bUnit's wait times out.
        page.WaitForAssertion(() => Assert.Contains("k-window", page.Markup));
    }
}
