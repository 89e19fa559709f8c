/*
 * Builds the setting for rendering the app's Blazor pages with bUnit. BlazorHost fills a bUnit
 * context with the app's services, in-memory preferences and database, Fake answers for the native
 * platform services and a seeded copy of native company data, and points every API url at one
 * host. HostAccess takes the native screen host's place and records, in order, what pages ask of
 * it. ServerFixture starts the ServerApp server and gives its host:port, which tests pass to
 * BlazorHost. A host is built, opened at a route with Open, then disposed with its context.
 */
using System.Reflection;
using Bunit;
using Fabric.Blazor.UI;
using Fabric.Blazor.UI.Shared;
using Fabric.Core;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data;
using Fabric.Services.Data.Approval;
using Fabric.Services.Data.Company;
using Fabric.Services.Data.CostCode;
using Fabric.Services.Data.DeviceToken;
using Fabric.Services.Data.Employee;
using Fabric.Services.Data.EmployeeState;
using Fabric.Services.Data.Equipment;
using Fabric.Services.Data.Google;
using Fabric.Services.Data.JobClock;
using Fabric.Services.Data.Keytab;
using Fabric.Services.Data.Location;
using Fabric.Services.Data.NotificationSettings;
using Fabric.Services.Data.PayPeriod;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Schedule;
using Fabric.Services.Data.Schedules;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.TimeOff;
using Fabric.Services.Data.TimeRecord;
using Fabric.Services.Data.Timesheet;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.Tests.Services;
using Fabric.Tests.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Blazor.Services;

namespace Fabric.Tests.Blazor;

/// <summary>The native host's side of a Blazor screen: records what the pages ask of it.</summary>
public class HostAccess : IBlazorHostAccess
{
    /// <summary>
    /// Each method that shows something adds a short entry, such as "ClockIn Harbor Point
    /// Apartments", or "Map " when no location name is given, so a test can check what a page asked
    /// for and in what order.
    /// </summary>
    public List<string> Calls { get; } = new();
    public void Dismiss() => Calls.Add("Dismiss");
    public void PresentClockIn(Guid locationId, string locationName, Guid costCodeId, string costCodeName, AnalyticsService.Feature analyticsFeature, bool enableGeofence) => Calls.Add($"ClockIn {locationName}");
    public void PresentClockFor(Guid employeeId, string employeeName, Guid locationId, string locationName, Guid costCodeId, string costCodeName, AnalyticsService.Feature analyticsFeature) => Calls.Add($"ClockFor {employeeName}");
    /// <summary>
    /// Camera and photo-library requests are not recorded and always answer false with a null
    /// string, and the microphone check answers false, so pages here never receive a picture or a
    /// granted permission.
    /// </summary>
    public Task<(bool, string)> PresentCameraCapture() => Task.FromResult((false, (string)null));
    public Task<(bool, string)> PresentPhotoLibrary() => Task.FromResult((false, (string)null));
    public Task<bool> IsMicrophonePermissionGranted() => Task.FromResult(false);
    public void OpenBrowser(string uri) => Calls.Add($"Browser {uri}");
    public void PresentSystemSettings() => Calls.Add("Settings");
    public Task OpenDeviceMap(double lat, double lon, Microsoft.Maui.ApplicationModel.NavigationMode navigationMode, string locationName = "") { Calls.Add($"Map {locationName}"); return Task.CompletedTask; }
}

/// <summary>
/// The app's services as 007's Setup registers them, over in-memory settings and database, with
/// stubs for the native side (native data, connectivity, position, device, files, log, analytics).
/// </summary>
public sealed class BlazorHost : IDisposable
{
    /// <summary>
    /// The constructor registers every service on this context; the first service lookup, such as
    /// the one in Open, builds bUnit's provider, which then takes no more registrations, so any
    /// extra one a test needs must come before Open.
    /// </summary>
    public BunitContext Context { get; } = new();
    /// <summary>
    /// The raw key-value store under Prefs; the same instance is also registered as
    /// IAppPrefsAccess, so keys written here, like the permissions value, are what the app's
    /// services read.
    /// </summary>
    public MemoryPrefs Access { get; } = new();
    public AppPrefsService Prefs { get; }
    public HostAccess Host { get; } = new();
    public Fake<INativeDataService> NativeData { get; } = Fake<INativeDataService>.New();
    public Fake<IAnalyticsService> Analytics { get; } = Fake<IAnalyticsService>.New();
    /// <summary>Provisioning is the native host's (nothing in the tree implements it).</summary>
    public Fake<IProvisioningService> Provisioning { get; } = Fake<IProvisioningService>.New();

    /// <summary>
    /// All four API urls (V3, V4, AWS, Google Places) get this one host:port, so every remote call
    /// goes to a single server; RouteTests pass the ServerFixture's Host here.
    /// </summary>
    public BlazorHost(string apiHost = "127.0.0.1:9")
    {
        Prefs = new AppPrefsService(Access)
        {
            EmployeeGuid = new Guid("e0000000-0000-4000-8000-000000000001"), EmployeeName = "Dana",
            CloudServiceCompanyId = new Guid("a1c3e5f7-0000-4000-8000-000000000001"), InstallId = "install",
            V3ApiUrl = apiHost, V4ApiUrl = apiHost, AwsApiUrl = apiHost, GooglePlacesApiUrl = apiHost,
        };
        // long.MaxValue sets every bit but the sign bit of the stored permissions value.
        Access.SetLong("employeePermissions", long.MaxValue);
        Prefs.AutoSync = Fabric.Services.Enums.AutoSyncInterval.Daily;
        SeedNativeData();
        // In Loose mode bUnit answers JavaScript calls that no test has planned with default
        // values instead of failing, so pages that call into the web view's scripts still render.
        Context.JSInterop.Mode = JSRuntimeMode.Loose;
        var s = Context.Services;

        s.AddTransient<IApiUrlService, ApiUrlService>();
        s.AddSingleton<IDateTimeService>(new FixedClock { Now = DateTime.Now });
        s.AddTransient<ISessionService, SessionService>();
        s.AddTransient<ILocalizationService, LocalizationService>();
        s.AddTransient<IAsyncUpdate, AsyncUpdater>();
        s.AddTransient<ITraService, TraService>();
        s.AddTransient<IMealBreakNotifierService, MealBreakNotifierService>();
        s.AddTransient<IPunchCalculatorService, PunchCalculatorService>();
        s.AddSingleton<IAppPrefsService>(Prefs);
        s.AddTransient<IUserPermissionService, UserPermissionService>();
        s.AddTransient<ISiteHubImageService, SiteHubImageService>();
        s.AddTransient<ISiteHubActiveLocationService, SiteHubActiveLocationService>();
        s.AddTransient<ISiteHubFeedService, SiteHubFeedService>();
        s.AddTransient<IEmployeeStateService, EmployeeStateService>();
        s.AddTransient<IGeocodingService, GeocodingService>();
        // One in-memory SQLite database per host, registered as a singleton, so all services of a
        // host share it and no two hosts share one.
        s.AddSingleton<ISqliteDb>(new SqliteDb(":memory:"));
        s.AddSingleton<ILoaderService, LoaderService>();
        s.AddSingleton(Analytics.Instance);

        s.AddTransient<ITimeCardDataProvider, TimeCardDataProvider>();
        s.AddTransient<ITimeCardLocalDataProvider, TimeCardLocalDataProvider>();
        s.AddTransient<ITimeCardRemoteDataProvider, TimeCardRemoteDataProvider>();
        s.AddTransient<IScheduleDataService, ScheduleDataService>();
        s.AddTransient<IScheduleRemoteDataProvider, ScheduleRemoteDataProvider>();
        s.AddTransient<IScheduleLocalDataProvider, ScheduleLocalDataProvider>();
        s.AddTransient<IEmployeeStateRemoteDataProvider, EmployeeStateRemoteDataProvider>();
        s.AddTransient<IGoogleNearbyRemoteDataProvider, GoogleNearbyRemoteDataProvider>();
        s.AddTransient<IApprovalRemoteDataProvider, ApprovalRemoteDataProvider>();
        s.AddTransient<IJobClockLocalDataProvider, JobClockLocalDataProvider>();
        s.AddTransient<IJobClockSessionLocalDataProvider, JobClockSessionLocalDataProvider>();
        s.AddTransient<IKeytabLocalDataProvider, KeytabLocalDataProvider>();
        s.AddTransient<IPunchRemoteDataProvider, PunchRemoteDataProvider>();
        s.AddTransient<IPayPeriodRemoteDataProvider, PayPeriodRemoteDataProvider>();
        s.AddTransient<IPolicyRemoteDataProvider, PolicyRemoteDataProvider>();
        s.AddTransient<IDeviceTokenRemoteDataProvider, DeviceTokenRemoteDataProvider>();
        s.AddTransient<ITimeOffRemoteDataProvider, TimeOffRemoteDataProvider>();
        s.AddTransient<IUserSessionLocalDataProvider, UserSessionLocalDataProvider>();
        s.AddTransient<IEmployeeRemoteDataProvider, EmployeeRemoteDataProvider>();
        s.AddTransient<ICostCodeRemoteDataProvider, CostCodeRemoteDataProvider>();
        s.AddTransient<IEquipmentRemoteDataProvider, EquipmentRemoteDataProvider>();
        s.AddTransient<ILocationRemoteDataProvider, LocationRemoteDataProvider>();
        s.AddTransient<ISchedulesDataProvider, SchedulesDataProvider>();
        s.AddTransient<ISchedulesRemoteDataProvider, SchedulesRemoteDataProvider>();
        s.AddTransient<ISchedulesLocalDataProvider, SchedulesLocalDataProvider>();
        s.AddTransient<INotificationSettingsRemoteDataProvider, NotificationSettingsRemoteDataProvider>();
        s.AddTransient<ICompanyRemoteDataProvider, CompanyRemoteDataProvider>();
        s.AddTransient<ITimeRecordRemoteDataProvider, TimeRecordRemoteDataProvider>();
        s.AddTransient<ITimesheetRemoteDataProvider, TimesheetRemoteDataProvider>();

        // The native side (007's platform services).
        s.AddSingleton(NativeData.Instance);
        s.AddSingleton<IAppPrefsAccess>(Access);
        s.AddSingleton(Fake<INotificationService>.New().Instance);
        // The connectivity fake reports HasConnectivity as true; On names a property by its
        // getter's method name, get_HasConnectivity, as with get_AppVersion below.
        s.AddSingleton(Fake<IConnectivityService>.New().On("get_HasConnectivity", true).Instance);
        s.AddSingleton(Fake<IPositionService>.New().Instance);
        s.AddSingleton(Fake<IDeviceInfoService>.New().On("get_AppVersion", new Version(1, 0)).Instance);
        s.AddSingleton(Fake<IFileSystemService>.New().Instance);
        s.AddSingleton(Fake<ILogService>.New().Instance);
        s.AddSingleton(Fake<IPermissionService>.New().Instance);
        s.AddSingleton(Fake<INavigationService>.New().Instance);
        s.AddSingleton(Provisioning.Instance);
        s.AddTelerikBlazor();
    }

    /// <summary>
    /// Opens the route as BlazorPage does: its root component Main, given the host access and the
    /// start path, over "/", where the index page navigates to the start path.
    /// </summary>
    public IRenderedComponent<Fabric.Blazor.Host.Main> Open(string url)
    {
        // Starting at "/" lets the index page navigate to the start path as in the app, so
        // afterwards NavigationManager.Uri ends with the requested url, which RouteTests check.
        Context.Services.GetRequiredService<NavigationManager>().NavigateTo("/");
        return Context.Render<Fabric.Blazor.Host.Main>(p => p.Add(m => m.HostAccess, Host).Add(m => m.StartPath, url));
    }

    public void Dispose() => Context.Dispose();

    /// <summary>
    /// Dana's id is the EmployeeGuid set in the constructor; Luis is the id RouteTests put in guid
    /// route parameters and the approval summary. Harbor, Framing and SkidSteer are the only seeded
    /// location, cost code and equipment, and AddTimesheet books hours to Harbor and Framing.
    /// </summary>
    public static readonly Guid Dana = new("e0000000-0000-4000-8000-000000000001"), Luis = new("e0000000-0000-4000-8000-000000000002");
    public static readonly Guid Harbor = new("10000000-0000-4000-8000-000000000001"), Framing = new("20000000-0000-4000-8000-000000000001");
    public static readonly Guid SkidSteer = new("30000000-0000-4000-8000-000000000001");

    /// <summary>The native app's copy of the company's data, as the stand-in server's seed has it.</summary>
    void SeedNativeData()
    {
        var employees = new List<Employee>
        {
            new() { EmployeeId = Dana, EmployeeFirstName = "Dana", EmployeeLastName = "Okafor", EmployeeNumber = "100" },
            new() { EmployeeId = Luis, EmployeeFirstName = "Luis", EmployeeLastName = "Ferreira", EmployeeNumber = "101" },
        };
        var locations = new List<Location> { new() { Id = Harbor, Name = "Harbor Point Apartments", Number = "J-201" } };
        var costCodes = new List<CostCode> { new() { Id = Framing, Name = "Framing", Number = "01-100" } };
        var equipment = new List<Equipment> { new() { Id = SkidSteer, Name = "Skid Steer", Number = "EQ-7", IsActive = true } };
        // The all, viewset and recent fetches return the same seeded lists. Detail fetches echo
        // the id of their first argument with the rest fixed, so FetchEmployee for Luis's id gives
        // his id with Dana's name. The expense is dated 2026-03-02, the date RouteTests fill in,
        // and gets a new TypeId on every call.
        NativeData.On("FetchAllEmployees", employees).On("FetchEmployeesInViewset", employees).On("FetchRecentEmployees", employees)
            .On("FetchEmployee", a => new EmployeeDetail { Id = (Guid)a[0], FirstName = "Dana", LastName = "Okafor", EmployeeNumber = "100" })
            .On("FetchEmployeeAsync", a => new EmployeeDetail { Id = (Guid)a[0], FirstName = "Dana", LastName = "Okafor", EmployeeNumber = "100" })
            .On("FetchAllLocations", locations).On("FetchRecentLocations", locations)
            .On("FetchLocation", a => new LocationDetail { Id = (Guid)a[0], Name = "Harbor Point Apartments", Number = "J-201", City = "Portland", Latitude = 45.5122, Longitude = -122.6587, Status = true })
            .On("FetchAllCostCodes", costCodes).On("FetchCostCodesInViewset", costCodes).On("FetchRecentCostCodes", costCodes)
            .On("FetchCostCode", a => new CostCodeDetail { Id = (Guid)a[0], Description = "Framing", Number = "01-100", IsActive = true })
            .On("FetchAllEquipment", equipment).On("FetchRecentEquipment", equipment)
            .On("FetchExpense", a => new Expense { Guid = (Guid)a[0], CreatedDate = new DateTime(2026, 3, 2), EmployeeId = Dana, EmployeeName = "Dana Okafor", LocationId = Harbor, LocationName = "Harbor Point Apartments", TypeId = Guid.NewGuid(), TypeName = "Materials", Amount = 12.5m, Comments = "Lumber" })
            .On("FetchEquipment", a => new EquipmentDetail { Id = (Guid)a[0], Name = "Skid Steer", Number = "EQ-7", IsActive = true });
    }
}

/// <summary>The stand-in server on a free loopback port, shared by the tests of a class.</summary>
public sealed class ServerFixture : IDisposable
{
    /// <summary>
    /// Built with port 0, so the system picks a free port; the address actually bound is read from
    /// Urls once the server has started.
    /// </summary>
    readonly Microsoft.AspNetCore.Builder.WebApplication _server = Fabric.Stubs.Server.ServerApp.Build("--port=0");
    public string Host { get; }
    public Fabric.Stubs.Server.Store Store => _server.Services.GetRequiredService<Fabric.Stubs.Server.Store>();

    public ServerFixture()
    {
        // A constructor cannot await, so it blocks until the server is listening; Urls holds the
        // bound address only after this.
        _server.StartAsync().GetAwaiter().GetResult();
        Host = new Uri(_server.Urls.First()).Authority;
    }

    /// <summary>Stores an hours entry of the employee and returns its id.</summary>
    public int AddTimesheet(Guid employee, DateTime workDate, decimal hours)
    {
        // The id comes from the Store's NextId, and the row is booked to Harbor and Framing, the
        // ids the seeded native data can look up.
        var row = new Fabric.Stubs.Server.TimesheetRow { Id = Store.NextId(), EmployeeId = employee, WorkDate = workDate, LocationId = BlazorHost.Harbor, CostCodeId = BlazorHost.Framing, Hours = hours, Comments = "" };
        Store.Timesheets.Add(row);
        return row.Id;
    }

    public void Dispose() => _server.DisposeAsync().AsTask().GetAwaiter().GetResult();
}
