/*
 * Checks the Blazor pages' rules through their own components. The add-time validator runs on a
 * bare EditContext, and the other pages are rendered with bUnit inside a BlazorHost whose prefs,
 * access store, navigation and native calls the tests seed or inspect. Each theory row sets up one
 * case and checks what the user would see: a message, a hidden label, an enabled button or a
 * stored setting.
 */
using AngleSharp.Dom;
using Bunit;
using Fabric.Blazor.UI.Pages.Approvals;
using Fabric.Blazor.UI.Pages.Schedules;
using Fabric.Blazor.UI.Pages.TimeCard;
using Fabric.Blazor.UI.Pages.TimeOff;
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services;
using Fabric.Services.Enums;
using Fabric.Tests.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Fabric.Tests.Blazor;

/// <summary>The rules behind the pages' jobs, through the pages' own components.</summary>
public class RuleTests
{
    /// <summary>
    /// Read once, when the class is first used, so every row's dates are offsets from the same day.
    /// </summary>
    static readonly DateTime Today = DateTime.Today;

    /// <summary>TimeCard's add-time validation: one message per broken rule, on the field it names.</summary>
    [Theory]
    [InlineData(-1, 8, 9, "", null)]
    [InlineData(1, 8, 9, "", "Start cannot be set in the future")]
    [InlineData(-9, 8, 9, "", "Start must be between")]
    [InlineData(-1, 9, 8, "", "You've entered an invalid time")]
    [InlineData(-1, 6, 19, "", "Time span cannot be greater than 12 hours.")]
    [InlineData(-1, 8, -1, "approved", "This date is already approved. Please pick a different date.")]
    [InlineData(-1, -1, -1, "", "Start or Stop must have a value.")]
    public void AddTimeFormValidatorChecksStartAndStop(int day, int startHour, int stopHour, string approved, string expected)
    {
        // The day offset places the entry against the card, which runs from Today-7 to Today+1. An
        // offset of -1 lies inside the card, +1 is in the future, and -9 falls before the card
        // starts.
        var date = Today.AddDays(day);
        // An hour of -1 leaves Start or Stop null. Otherwise the hour is added to the entry date,
        // so 6 to 19 is 13 hours, one over MaxTimeSpan, and 9 to 8 stops before it starts.
        var form = new AddTime.AddTimeForm
        {
            TimeCardStartDate = Today.AddDays(-7), TimeCardEndDate = Today.AddDays(1), MaxTimeSpan = 12,
            Start = startHour < 0 ? null : date.AddHours(startHour), Stop = stopHour < 0 ? null : date.AddHours(stopHour),
        };
        var context = new EditContext(form);
        var prefs = new AppPrefsService(new MemoryPrefs());
        // The third argument is the approved date. It is the entry's own date as yyyy-MM-dd only
        // in the "approved" row, and an empty string in every other row.
        new AddTimeFormValidator().Initialize(context, new LocalizationService(prefs, new FixedClock()), approved == "" ? "" : DateOnly.FromDateTime(date).ToString("yyyy-MM-dd"));

        // Validate must succeed exactly when no message is expected.
        Assert.Equal(expected == null, context.Validate());
        var messages = context.GetValidationMessages().ToList();
        // Exactly one message per broken rule. StartsWith still matches messages that continue
        // past the expected words.
        if (expected != null) Assert.StartsWith(expected, Assert.Single(messages));
    }

    /// <summary>
    /// A request of 8 hours against a balance of 4: the error shows unless the plan allows a
    /// negative balance; a partial-day plan shows the daily hours.
    /// </summary>
    [Theory]
    [InlineData(4, false, false, true)]
    [InlineData(4, true, false, false)]
    [InlineData(12, false, false, false)]
    [InlineData(4, false, true, true)]
    public void TimeOffRequestChecksBalanceAndPartialDays(double available, bool allowsNegative, bool partialDays, bool error)
    {
        using var host = new BlazorHost();
        var request = new EmployeeRequest { StartDateTime = Today.AddDays(7), EndDateTime = Today.AddDays(7), Dates = new(), Status = RequestStatus.Pending, EmployeeGuid = BlazorHost.Dana };
        var plan = new PlanBalance { EmployeeGuid = BlazorHost.Dana, PlanName = "Vacation", AccrualMethod = 1, AvailableBalance = available, PlanAllowsNegativeBalance = allowsNegative, PlanAllowsPartialDayRequests = partialDays };

        var page = host.Context.Render<TimeOffRequest>(p => p.Add(x => x.Request, request).Add(x => x.PlanBalance, plan));

        // The label is found in every row, so visibility is read from its hidden attribute. With a
        // balance of 4 it shows, unless the plan allows a negative balance; a balance of 12 hides
        // it.
        Assert.Equal(error, !page.Find("label.error-message").HasAttribute("hidden"));
        // The per-day rows depend only on the partial-day flag, not on the error.
        Assert.Equal(partialDays, page.FindAll(".request-date-div").Count > 0);
    }

    /// <summary>Own time toggles the employee approval, others' the supervisor's; problems need the "with exceptions" permission.</summary>
    [Theory]
    [InlineData(true, false, true, true, 0L, "Approve", false)]
    [InlineData(true, true, true, false, 0L, "Unapprove", true)]
    [InlineData(false, false, true, true, 549755813888L, "Approve", true)]
    [InlineData(false, true, false, false, long.MaxValue, "Unapprove", false)]
    public void ApprovalCardFollowsEmployeeAndSupervisorRules(bool self, bool approved, bool canChange, bool problems, long permissions, string text, bool enabled)
    {
        using var host = new BlazorHost();
        host.Access.SetLong("employeePermissions", permissions);
        // Each flag goes to the employee side when the card is for BlazorHost.Dana, and to the
        // supervisor side otherwise.
        var summary = new PayPeriodApprovalSummary
        {
            Employee = new EmployeeV2 { Id = self ? BlazorHost.Dana : BlazorHost.Luis, FirstName = "Luis", LastName = "Ferreira" },
            HasEmployeeApproval = self && approved, HasSupervisorApproval = !self && approved,
            CanEmployeeChangeApproval = self && canChange, CanSupervisorChangeApproval = !self && canChange,
            Problems = problems ? new List<TimeRecordProblem> { new() } : new List<TimeRecordProblem>(),
            StartDate = Today.AddDays(-14), StopDate = Today.AddDays(-1),
        };

        var card = host.Context.Render<ApprovalOverviewCard>(p => p.Add(x => x.PayPeriodSummary, summary));

        var button = card.FindAll("button").Single(b => b.TextContent.Trim() == text);
        // Row one shows that problems with no permissions keep Approve disabled. Row three's
        // permission value 549755813888 enables it despite problems. Row four shows that every
        // permission bit cannot enable Unapprove when the approval can't be changed.
        Assert.Equal(enabled, !button.HasAttribute("disabled"));
    }

    /// <summary>An approval is submitted only once signed, with the signature as a PNG data URL (the approvals page strips the prefix).</summary>
    [Fact]
    public void ApprovalSignatureSubmitsTheDrawnSignature()
    {
        using var host = new BlazorHost();
        (PayPeriodApprovalSummary Summary, string Signature) submitted = default;
        var summary = new PayPeriodApprovalSummary { Employee = new EmployeeV2 { Id = BlazorHost.Dana }, Problems = [] };
        var pad = host.Context.Render<ApprovalSignature>(p => p.Add(x => x.SignatureSubmitted, (ValueTuple<PayPeriodApprovalSummary, string> r) => submitted = r));
        // Open changes component state, so it goes through the renderer's dispatcher.
        pad.InvokeAsync(() => pad.Instance.Open(summary));
        // Looked up afresh on each call so the check and the click use the latest render, not a
        // stale element.
        IElement Submit() => pad.FindAll("button").Single(b => b.TextContent.Trim() == "Submit");
        Assert.True(Submit().HasAttribute("disabled"));

        var canvas = pad.Find("svg.k-signature-canvas");
        // Down, move and up draw one stroke, and that stroke is what enables Submit.
        canvas.PointerDown(new Microsoft.AspNetCore.Components.Web.PointerEventArgs { OffsetX = 20, OffsetY = 20 });
        canvas.PointerMove(new Microsoft.AspNetCore.Components.Web.PointerEventArgs { OffsetX = 120, OffsetY = 60 });
        canvas.PointerUp();
        Submit().Click();

        Assert.Same(summary, submitted.Summary);
        Assert.StartsWith("data:image/png;base64,", submitted.Signature);
        // Strips the data-URL prefix, base64-decodes the rest and checks that the bytes open like
        // a PNG file signature.
        var png = Convert.FromBase64String(submitted.Signature["data:image/png;base64,".Length..]);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
    }

    /// <summary>Each support code does its job: a setting, a page, or the native side.</summary>
    [Theory]
    [InlineData("11191")]
    [InlineData("11119")]
    [InlineData("11161")]
    [InlineData("11117")]
    [InlineData("11146")]
    [InlineData("11113")]
    public void SupportCodesDoTheirJobs(string code)
    {
        using var host = new BlazorHost();
        // Preset values give the codes something to change: a refresh date to clear and a Normal
        // level to raise.
        host.Prefs.LastRefreshDate = "2026-03-01";
        host.Prefs.LogLevel = LogLevelStatus.Normal;
        var page = host.Open("/support");
        foreach (var digit in code)
            page.FindAll("div.button").First(b => b.TextContent.Trim() == digit.ToString()).Click();

        var nav = host.Context.Services.GetRequiredService<NavigationManager>();
        // Each code is judged by its own effect. For example, 11161 moves the log level from
        // Normal to Verbose, and 11146 reaches the native HandleSupportCode call with the code as
        // its first argument.
        switch (code)
        {
            case "11191": Assert.Equal(1, host.Prefs.EnableBlazorScreens); Assert.Contains("Blazor screens enabled.", page.Markup); break;
            case "11119": Assert.Equal(DotMode.DotLand, host.Prefs.DotMode); break;
            case "11161": Assert.Equal(LogLevelStatus.Verbose, host.Prefs.LogLevel); break;
            // Navigating away leaves no support page to check, so this case skips the final
            // assertion.
            case "11117": Assert.EndsWith("/cloudsettings", nav.Uri); return;
            case "11146": Assert.Contains(host.NativeData.Calls, c => c.Method == "HandleSupportCode" && (string)c.Args[0] == code); break;
            case "11113": Assert.Null(host.Access.GetString("lastRefreshDate", "unset")); break;
        }
        // Every other code leaves the entered-code display empty.
        Assert.Empty(page.Find("p.data-test-code").TextContent.Trim());
    }

    /// <summary>The entity list offers "Add" for locations only with the edit permission; employees always.</summary>
    [Theory]
    [InlineData(EntityKind.Location, 8L, "Add location", true)]
    [InlineData(EntityKind.Location, 16L, "Add location", false)]
    [InlineData(EntityKind.Equipment, 0L, "Add Equipment", false)]
    [InlineData(EntityKind.Employee, 0L, "Add employee", true)]
    public void EntityListOffersAddByPermission(EntityKind kind, long permissions, string add, bool shown)
    {
        using var host = new BlazorHost();
        host.Access.SetLong("employeePermissions", permissions);
        var page = host.Open($"/manage/entity-list/{(int)kind}");
        // A page that threw would show the error boundary, which would make the button check
        // meaningless.
        Assert.DoesNotContain("blazor-error-boundary", page.Markup);
        // Matches case-insensitively on part of the button text. A location list shows Add with
        // permissions 8 but not with 16.
        Assert.Equal(shown, page.FindAll("button").Any(b => b.TextContent.Contains(add, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>Schedule texts follow the employee's language (1 Spanish, 2 French), falling back to English.</summary>
    [Theory]
    [InlineData(0, "Pour", "Pour")]
    [InlineData(1, "Vaciado", "Pour")]
    [InlineData(2, "Coulage", "Pour")]
    [InlineData(2, "Pour", null)]
    public void SchedulesHelpersPickTheEmployeesLanguage(int language, string expected, string english)
    {
        // The last row leaves TitleFrench null, so language 2 must fall back to the English title.
        var scheduleEvent = new ScheduleEvent { TitleEnglish = "Pour", TitleSpanish = "Vaciado", TitleFrench = english == null ? null : "Coulage" };
        Assert.Equal(expected, scheduleEvent.TitleForLanguage(language));
    }
}
