/*
 * Runs the client's remote data providers end to end over HTTP against the server built by
 * ServerApp. Each test gets its own server, because xUnit creates a new class instance per test
 * and the constructor starts it. Make wires each provider to a fresh in-memory session and to
 * prefs that point every API URL at that server, signed in as one of the fixed employee IDs. Most
 * tests write through one provider and read the result back through the same or another one, so
 * they check both the request shapes and what the server stored.
 */
using System.Net;
using System.Reflection;
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services;
using Fabric.Services.Data;
using Fabric.Services.Data.Approval;
using Fabric.Services.Data.Company;
using Fabric.Services.Data.CostCode;
using Fabric.Services.Data.Employee;
using Fabric.Services.Data.EmployeeState;
using Fabric.Services.Data.Google;
using Fabric.Services.Data.NotificationSettings;
using Fabric.Services.Data.PayPeriod;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Schedules;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.TimeOff;
using Fabric.Services.Data.TimeRecord;
using Fabric.Services.Data.Timesheet;
using Fabric.Services.Data.Timesheet.Dto;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Data.HealthCheck;
using Fabric.Stubs.Server;
using Fabric.Tests.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Refit;
using Xunit;
using Date = Fabric.Model.DataObjects.TimeOff.Date;

namespace Fabric.Tests.Server;

/// <summary>Alone, since the AWS test sets the global service locator.</summary>
[CollectionDefinition(nameof(ServerTests), DisableParallelization = true)]
public class ServerCollection;

/// <summary>The REST providers, the AWS services and Google Places against the stand-in server, started on a free loopback port.</summary>
[Collection(nameof(ServerTests))]
public sealed class ServerTests : IDisposable
{
    /// <summary>
    /// The server must already know these IDs. The tests use them without creating them and expect
    /// their names back, such as the cost code and location names asserted below.
    /// </summary>
    static readonly Guid Company = new("a1c3e5f7-0000-4000-8000-000000000001");
    /// <summary>
    /// These are the employee IDs used as the signed-in identity in Prefs. The fourth one is
    /// refused, and the PIN test shows it belongs to an inactive employee.
    /// </summary>
    static readonly Guid Dana = new("e0000000-0000-4000-8000-000000000001"), Luis = new("e0000000-0000-4000-8000-000000000002");
    static readonly Guid Mia = new("e0000000-0000-4000-8000-000000000003"), Paul = new("e0000000-0000-4000-8000-000000000004");
    static readonly Guid Harbor = new("10000000-0000-4000-8000-000000000001"), Framing = new("20000000-0000-4000-8000-000000000001");

    /// <summary>
    /// Port 0 asks for any free port, and the real address is known only after start, so _host is
    /// read in the constructor.
    /// </summary>
    readonly WebApplication _server = ServerApp.Build("--port=0");
    readonly string _host;

    public ServerTests()
    {
        // xUnit constructors cannot await, so startup blocks here. It has to finish before Urls
        // holds the bound address.
        _server.StartAsync().GetAwaiter().GetResult();
        // Authority keeps only host and port, so Prefs can put it into every URL setting. Callers
        // add their own scheme, as the raw client below does with https.
        _host = new Uri(_server.Urls.First()).Authority;
    }

    /// <summary>
    /// Blocks the same way as startup and shuts this test's server down.
    /// </summary>
    public void Dispose() => _server.DisposeAsync().AsTask().GetAwaiter().GetResult();

    /// <summary>
    /// All four API base URLs point at the one test server. A new MemoryPrefs store and a fresh
    /// install ID per call keep each provider's prefs independent.
    /// </summary>
    AppPrefsService Prefs(Guid employee) => new(new MemoryPrefs())
    {
        CloudServiceCompanyId = Company, EmployeeGuid = employee, InstallId = Guid.NewGuid().ToString(),
        V3ApiUrl = _host, V4ApiUrl = _host, AwsApiUrl = _host, GooglePlacesApiUrl = _host,
    };

    /// <summary>Builds a provider as the container does, each constructor parameter by its type, signed in as the employee.</summary>
    T Make<T>(Guid employee)
    {
        // Each provider gets its own prefs and session. Two providers made for different employees
        // in one test therefore act as separate signed-in users.
        var prefs = Prefs(employee);
        // These are the candidate dependencies, and their order matters: the first object
        // assignable to a parameter type wins, so prefs, listed last, fills only parameters that
        // no earlier object fits.
        var services = new object[]
        {
            new ApiUrlService(prefs), new FixedClock(), new SessionService(new UserSessionLocalDataProvider(new SqliteDb(":memory:")), prefs),
            Recorder<IAnalyticsService>.Create().Instance, prefs,
        };
        // Single throws if the provider has more than one public constructor. First, below, throws
        // if a parameter type matches none of the services.
        var constructor = typeof(T).GetConstructors().Single();
        return (T)constructor.Invoke(constructor.GetParameters().Select(p => services.First(p.ParameterType.IsInstanceOfType)).ToArray());
    }

    /// <summary>
    /// Builds one connect punch for the fixed employee at the fixed location. The cost code gives
    /// it its role, and TraService.ClockOutId marks the stop.
    /// </summary>
    static Punch At(DateTime time, Guid costCode) => new()
    {
        PunchId = Guid.NewGuid(), PunchType = PunchType.Connect, EmployeeId = Luis, LocationId = Harbor, CostCodeId = costCode, PunchTime = time, EquipmentIds = new List<Guid>(),
    };

    /// <summary>
    /// Sends one worked span as a create-only change set: a Framing punch at start and a clock-out
    /// punch hours later, over start's day and the next. For 8.5 hours from 7:00, the clock-out
    /// lands at 15:30.
    /// </summary>
    Task<Fabric.Services.Data.Punch.Dto.PunchResponseDto> SendShift(DateTime start, double hours) => Make<PunchRemoteDataProvider>(Luis).SendPunchChanges(new PunchChangeSet
    {
        EmployeeIds = new List<Guid> { Luis }, StartDate = start.Date, EndDate = start.Date.AddDays(1), DeviceTypeId = DeviceType.Connect,
        Creates = new List<Punch> { At(start, Framing), At(start.AddHours(hours), TraService.ClockOutId) }, Updates = new List<Punch>(), Deletes = new List<Guid>(),
    });

    [Fact]
    public async Task PunchesAreReadBackAsTimeCardAndEmployeeState()
    {
        var start = new DateTime(2026, 3, 2, 7, 0, 0);
        var sent = await SendShift(start, 8.5);

        // The processing check keys on the policyRowKey returned by the send, and the time card is
        // read only after it reports true.
        Assert.True(await Make<PolicyRemoteDataProvider>(Luis).HasTimeCardsProcessed(Luis, start.Date, start.Date.AddDays(1), sent.policyRowKey));
        // A week-long window from the shift's day still yields one card. That card holds the
        // single record built from the two punches.
        var card = Assert.Single(await Make<TimeRecordRemoteDataProvider>(Luis).GetForTimeCards(new List<Guid> { Luis }, start.Date, start.Date.AddDays(6)));
        var record = Assert.Single(card.TimeRecords);
        // The record spans the two punch times and counts all 8.5 hours as regular time. Its cost
        // code and location names are resolved from the IDs.
        Assert.Equal((start, start.AddHours(8.5), 8.5, "Framing", "Harbor Point Apartments"),
            (record.StartTime.Value, record.StopTime.Value, record.Reg.Value, record.CostCodeName, record.LocationName));
        // No meal break punch was sent, so the 8.5-hour record carries a BreakNotTaken problem.
        Assert.Contains(record.Problems, p => p.Problems.Contains(TimeRecordProblems.BreakNotTaken));
        // Queried at 9:00, two hours into the shift, the state shows a clock-in at 7:00 with no
        // stop time, since the clock-out at 15:30 is still ahead.
        var state = await Make<EmployeeStateRemoteDataProvider>(Luis).GetState(Company, Luis, start.AddHours(2));
        Assert.Equal((start, (DateTime?)null, Harbor), (state.StartTime.Value, state.StopTime, state.LocationId.Value));
    }

    [Fact]
    public async Task TimeRecordIsEditedAndDeletedThroughBatches()
    {
        var start = new DateTime(2026, 3, 3, 6, 0, 0);
        // Four hours from 6:00 gives one record that ends at 10:00.
        await SendShift(start, 4);
        var timeCards = Make<TimeCardRemoteDataProvider>(Luis);
        // Re-reads the day's live cards after every change and flattens all their records, so the
        // count reflects the server's current state.
        async Task<List<Fabric.Model.DataObjects.TimeRecord>> Live() =>
            (await timeCards.GetLiveTimeCards(Luis, start.Date, start.Date, DayOfWeek.Monday)).SelectMany(c => c.TimeRecords).ToList();

        var record = Assert.Single(await Live());
        // Moving the stop one hour later, to 11:00, must raise regular hours from 4 to 5 on
        // read-back.
        record.StopTime = start.AddHours(5);
        await timeCards.UpdateTimeRecord(Luis, record);
        var edited = Assert.Single(await Live());
        Assert.Equal((start.AddHours(5), 5.0), (edited.StopTime.Value, edited.Reg.Value));

        // Deletes through the same record object that was read and edited. Afterwards the day has
        // no records at all.
        await timeCards.DeleteTimeRecord(Luis, record);
        Assert.Empty(await Live());
    }

    [Fact]
    public async Task ApprovalChangeIsReadBackAndRefusedInClosedPeriod()
    {
        var payPeriods = Make<PayPeriodRemoteDataProvider>(Dana);
        var approvals = Make<ApprovalRemoteDataProvider>(Dana);
        // Looks up the pay period that contains the given day. The approval below expects it to be
        // open.
        var period = await payPeriods.Get(new DateTime(2026, 3, 4));

        Assert.True(await approvals.ChangePayPeriodApproval(Luis, period.Id, true, 13, "signature", DailyApprovalType.Supervisor));
        // Reads the approval back as the period's summary for the one employee, passing the
        // period's own closed flag and dates.
        var summary = Assert.Single(await approvals.PayPeriodTimeCardSummary(period.Id, new List<Guid> { Luis }, period.IsClosed, 0, period.StartDate, period.StopDate));
        // Only the supervisor flag was set, so the employee flag stays false.
        Assert.Equal((true, false), (summary.HasSupervisorApproval, summary.HasEmployeeApproval));

        // An earlier period is closed, so even an employee approval is refused, and the call
        // returns false instead of throwing.
        var closed = await payPeriods.Get(new DateTime(2026, 2, 4));
        Assert.False(await approvals.ChangePayPeriodApproval(Luis, closed.Id, true, 13, null, DailyApprovalType.Employee));
    }

    [Fact]
    public async Task TimeOffRequestIsSubmittedApprovedAndListed()
    {
        var mine = Make<TimeOffRemoteDataProvider>(Luis);
        var supervisor = Make<TimeOffRemoteDataProvider>(Dana);
        var day = new DateTime(2026, 4, 6, 8, 0, 0);
        // Submits one 8-hour date for plan-employee 11. The server fills in the plan name and
        // totals the dates' hours.
        var submitted = await mine.SubmitRequest(new EmployeeRequest
        {
            EmployeeGuid = Luis, PlanEmployeeId = 11, Status = RequestStatus.Pending,
            Dates = new List<Date> { new() { StartDateTimeOffset = day, EndDateTimeOffset = day.AddHours(8), WorkDate = day.Date, DurationInHours = 8 } },
        });
        Assert.Equal((RequestStatus.Pending, "Vacation", 8.0), (submitted.Status, submitted.PlanName, submitted.TotalHours));

        // The supervisor's view of others' pending requests must include the one just submitted.
        // Single picks it out by request ID.
        var pending = await supervisor.GetRequestsForOthers(new List<RequestStatus> { RequestStatus.Pending });
        // The call answers one flag per request, and a single true means the approval went
        // through.
        Assert.Equal(new[] { true }, await supervisor.ChangeRequestStatus(pending.Single(r => r.RequestId == submitted.RequestId), ChangeRequestOperation.Approve));

        // The employee's own approved list holds exactly that request, with its start time and the
        // approving supervisor's ID.
        var approved = Assert.Single(await mine.GetRequestsForSelf(new List<RequestStatus> { RequestStatus.Approved }));
        Assert.Equal((submitted.RequestId, day, Dana), (approved.RequestId, approved.StartDateTime, approved.ApproverApplicationUserId.Value));
        // This is the plan balance after the approval, read for the same plan-employee ID.
        Assert.Equal(72, (await mine.GetPlanBalances(new List<Guid> { Luis })).Single(b => b.PlanEmployeeId == 11).AvailableBalance);
    }

    [Fact]
    public async Task TimesheetEntryIsAddedEditedAndDeleted()
    {
        // The provider is signed in as one employee but files entries for another.
        var sheets = Make<TimesheetRemoteDataProvider>(Dana);
        var day = new DateTime(2026, 3, 10);
        // Builds an entry of the given hours for one employee on the one work day. LocalTime is
        // taken when the entry is built.
        TimesheetDto Entry(decimal hours) => new()
        {
            LocationGuid = Harbor, CostCodeGuid = Framing, Hours = hours, LocalTime = DateTimeOffset.Now, WorkDates = new() { DateOnly.FromDateTime(day) }, EmployeeGuids = new() { Mia },
        };
        // Rows without a TimesheetId are dropped, so the list holds saved entries only.
        async Task<List<TimesheetWithStartDayOfWeek>> Entries() =>
            (await sheets.GetTimesheets(new[] { Mia }, day, day, DayOfWeek.Monday)).Where(t => t.TimesheetId != null).ToList();

        var added = await sheets.AddTimesheet(Entry(4));
        // AddTimesheet returns the new IDs, and the server must report them processed before the
        // entry is read.
        Assert.True(await Make<PolicyRemoteDataProvider>(Dana).HasTimesheetsProcessed(added.ToList()));
        var entry = Assert.Single(await Entries());
        Assert.Equal((4m, day), (entry.Hours, entry.WorkDate));

        // The edit sends a full DTO, and reading the entry by ID confirms the new 6.5 hours.
        await sheets.EditTimesheet(entry.TimesheetId.Value, Entry(6.5m));
        Assert.Equal(6.5m, (await sheets.GetTimesheet(entry.TimesheetId.Value)).Hours);

        // Deletes by ID, after which no saved entry is left for the day.
        await sheets.DeleteTimesheetRecord(entry.TimesheetId.Value);
        Assert.Empty(await Entries());
    }

    /// <summary>Every employee is in the signed-in employee's viewset.</summary>
    public class AllVisible : DispatchProxy
    {
        /// <summary>
        /// Answers true for every bool-returning member and null for every other, so any yes/no
        /// check on the native data service passes.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.ReturnType == typeof(bool) ? true : null;
    }

    [Fact]
    public async Task SiteHubFeedEventIsWrittenAndRead()
    {
        var prefs = Prefs(Dana);
        // Registers the same prefs as the only service in the process-wide locator, before the
        // feed service is built.
        Ioc.Setup(new IocProvider { Services = new ServiceCollection().AddSingleton<IAppPrefsService>(prefs).BuildServiceProvider() });
        var feed = new SiteHubFeedService(prefs, DispatchProxy.Create<INativeDataService, AllVisible>());
        var id = Guid.NewGuid();

        // The event is written as raw string attributes: upper-case company and location GUIDs,
        // joined by an underscore for the combined key, a time five minutes back in sortable
        // format, and the clocked employee's ID in Custom1.
        Assert.True(await feed.PutEvent(new Dictionary<string, string>
        {
            ["CompanyGuid_LocationGuid"] = $"{Company}_{Harbor}".ToUpper(), ["CompanyGuid"] = Company.ToString().ToUpper(),
            ["EventDateTime"] = DateTime.Now.AddMinutes(-5).ToString("s"), ["EventGuid"] = id.ToString(), ["EventType"] = "SINGLECLOCKEVENT",
            ["Version"] = "0", ["Custom1"] = Luis.ToString(),
        }));

        // Reads the location's events and checks only the second tuple item, the event list.
        var (_, events) = await feed.GetEvents(Harbor, 10);
        // The stored SINGLECLOCKEVENT type must come back as SinglePunch.
        Assert.Equal((id, SiteHubFeedEventType.SinglePunch), (Assert.Single(events).Id, events[0].Type));
        // The active-location map then counts one for that location.
        Assert.Equal(1, (await new SiteHubActiveLocationService(prefs).GetSiteHubActiveLocations())[Harbor]);
    }

    [Fact]
    public async Task NearbyPlacesAreFoundByTypeAndDistance()
    {
        // Searches by place type around a coordinate pair. Assert.Equal compares the names in
        // order, so the order of results is checked too.
        var found = await Make<GoogleNearbyRemoteDataProvider>(Dana).Search("Restaurant", 45.512, -122.658);
        Assert.Equal(new[] { "Dockside Diner", "Elm Cafe" }, found.Select(b => b.Name));
    }

    [Fact]
    public async Task CallsWithoutAValidTokenAreRefused()
    {
        // The call for the fourth employee is refused. The 401 reaches the caller as a
        // ServiceException that wraps Refit's ApiException.
        var refused = await Assert.ThrowsAsync<ServiceException>(() => Make<CompanyRemoteDataProvider>(Paul).GetCompanyName());
        Assert.Equal(HttpStatusCode.Unauthorized, Assert.IsType<ApiException>(refused.InnerException).StatusCode);
        // A raw client that sends no token at all gets the same 401.
        using var client = new HttpClient { BaseAddress = new Uri("https://" + _host) };
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/v4/Companies/companyname")).StatusCode);
        // The same call succeeds for a valid employee, so the refusals come from the token and not
        // from the endpoint.
        Assert.Equal("Stone Ridge Builders", await Make<CompanyRemoteDataProvider>(Dana).GetCompanyName());
    }

    [Fact]
    public async Task CreatedEmployeeAndCostCodeAreListed()
    {
        var employee = Guid.NewGuid();
        // Create reports success as a bool, and the new employee then appears in a full list read
        // by a second provider.
        Assert.True(await Make<EmployeeRemoteDataProvider>(Dana).Create(new EmployeeDetail { Id = employee, FirstName = "Ana", LastName = "Ruiz", Pin = "5555", IsActive = true }));
        Assert.Contains(await Make<EmployeeRemoteDataProvider>(Dana).Get(), e => e.Id == employee && e.LastName == "Ruiz");

        // This is a second location ID that the server already knows.
        var elmStreet = new Guid("10000000-0000-4000-8000-000000000002");
        var costCodes = Make<CostCodeRemoteDataProvider>(Dana);
        Assert.True(await costCodes.Create(new CostCodeDetail { Id = Guid.NewGuid(), Number = "03-100", Description = "Roofing", IsActive = true }));
        // The new cost code is offered at the second location. The first location's list stays
        // exactly its two existing codes, in this order.
        Assert.Contains("Roofing", (await costCodes.GetForLocation(elmStreet)).Select(c => c.Name));
        Assert.Equal(new[] { "Framing", "Drywall" }, (await costCodes.GetForLocation(Harbor)).Select(c => c.Name));
    }

    [Fact]
    public async Task NotificationSettingChangeIsReadBack()
    {
        var settings = Make<NotificationSettingsRemoteDataProvider>(Luis);
        // Settings are kept per employee. Enabling this one for the first employee leaves it off
        // for the other.
        Assert.True(await settings.SetNotificationSetting(new NotificationSetting { Name = "ScheduleChanged", IsEnabled = true }));
        Assert.True((await settings.GetNotificationSettings()).Single(s => s.Name == "ScheduleChanged").IsEnabled);
        Assert.False((await Make<NotificationSettingsRemoteDataProvider>(Mia).GetNotificationSettings()).Single(s => s.Name == "ScheduleChanged").IsEnabled);
    }

    [Fact]
    public async Task ScheduleAttachmentIsDownloaded()
    {
        var schedules = Make<SchedulesRemoteDataProvider>(Luis);
        // The week's window must hold exactly one schedule, with one event and one attachment.
        var schedule = Assert.Single(await schedules.Get(new List<Guid> { Luis }, new DateTime(2026, 3, 1), new DateTime(2026, 3, 8)));
        var attachment = Assert.Single(Assert.Single(schedule.ScheduleEvents).Attachments);
        // The download takes two steps: the attachment ID gives a URL, and the URL gives the
        // bytes, decoded here as UTF-8.
        var content = await schedules.DownloadAttachment(await schedules.GetUrlForAttachment(attachment.Id));
        Assert.StartsWith("Level 2:", System.Text.Encoding.UTF8.GetString(content));
    }

    [Fact]
    public async Task ProvisioningAnswersCompanyForActiveEmployeePin()
    {
        var prefs = Prefs(Dana);
        // Provisioning uses its own cloud service URL, pointed here at a path on the same test
        // server.
        prefs.CloudServiceUrl = $"https://{_host}/share/connect.asmx";
        var provisioning = new ProvisioningService(prefs);
        // A valid provisioning code with an active employee's PIN answers the company GUID.
        Assert.Equal(Company, await provisioning.Provision("SRB4-7KQ2-9MXD", "2222"));
        // Paul's PIN: he is no longer active.
        Assert.Equal("Invalid employee PIN.", (await Assert.ThrowsAsync<ServiceException>(() => provisioning.Provision("SRB4-7KQ2-9MXD", "4444"))).Message);
        // The host's sign-in: the server checks the PIN against the company's active employees.
        var cloud = new Fabric.Stubs.NativeHost.Cloud(_host);
        // The native host's check returns the matched employee for a valid PIN. For the inactive
        // employee's PIN it sets Fault instead of throwing.
        Assert.Equal(Dana, (await cloud.CheckPin(Company, "1111")).Employee.Id);
        Assert.Equal("Invalid employee PIN.", (await cloud.CheckPin(Company, "4444")).Fault);
    }

    /// <summary>
    /// Passes when the provider can reach the API on the test server.
    /// </summary>
    [Fact]
    public async Task HealthCheckReachesTheApi() => Assert.True(await Make<HealthCheckRemoteDataProvider>(Dana).IsApiReachable());
}
