/*
 * Checks services that hold local rules and state: permission bits, string localization and
 * masking, the Extras JSON bag, the per-employee persistent session cache, and a remote call's
 * token handling. The last test runs its own HttpListener on a free loopback port. It counts token
 * requests and records the Authorization header of every other request.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services;
using Fabric.Services.Data;
using Fabric.Services.Data.Company;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Enums;
using Xunit;

namespace Fabric.Tests.Services;

public class ServiceRulesTests
{
    [Fact]
    public void UserPermissions_CheckBitsAndEditImpliesRead()
    {
        var prefs = new MemoryPrefs();
        // Permissions are stored as a long bit mask in the prefs store. This throwaway
        // AppPrefsService writes it into the same MemoryPrefs that the permission service reads.
        new AppPrefsService(prefs).EmployeePermissions = (long)(UserPermissions.Employees | UserPermissions.CanClockForOthers);
        var permissions = new UserPermissionService(prefs);

        Assert.True(permissions.CanClockForOthers);
        Assert.False(permissions.CanClockForOthersAtAnyTime);
        Assert.True(permissions.CanReadEmployee);
        Assert.False(permissions.CanReadLocation);
        // HasAll needs every listed bit and HasAny needs at least one, while an empty list gives
        // false.
        Assert.True(permissions.HasAll(UserPermissions.Employees, UserPermissions.CanClockForOthers));
        Assert.False(permissions.HasAll(UserPermissions.Employees, UserPermissions.Locations));
        Assert.True(permissions.HasAny(UserPermissions.Locations, UserPermissions.Employees));
        Assert.False(permissions.HasAny(new List<UserPermissions>()));
    }

    [Fact]
    public void Localization_TranslatesToSpanishAndFrench_AndMasksInThePseudoLocales()
    {
        var prefs = new AppPrefsService(new MemoryPrefs());
        var localization = new LocalizationService(prefs, new FixedClock());
        // With the default language, the key itself comes back.
        Assert.Equal("Upcoming meal break", localization.Localize("Upcoming meal break"));

        prefs.EmployeeLanguage = 1;
        Assert.Equal("Próximo descanso para comer", localization.Localize("Upcoming meal break"));
        // Arguments are formatted into the translated text.
        Assert.Equal("Recordatorio de que tienes que tomar un descanso para comer a las 12:30.", localization.Localize("Just a reminder you should take your meal break by {0}.", "12:30"));
        // A key that is missing from the tables throws instead of falling back.
        Assert.ThrowsAny<Exception>(() => localization.Localize("Not a key of the tables"));

        prefs.EmployeeLanguage = 2;
        Assert.Equal("Pause repas imminente", localization.Localize("Upcoming meal break"));

        // The language goes back to default before masking is checked. The service is rebuilt
        // after each DotMode change.
        prefs.EmployeeLanguage = 0;
        prefs.DotMode = DotMode.DotLand;
        // The eight characters of "Back in " become eight dots, while the argument 7 stays
        // visible.
        Assert.Equal("........7", new LocalizationService(prefs, new FixedClock()).Localize("Back in {0}", 7));
        prefs.DotMode = DotMode.Asteriskia;
        // Each of the seven characters of the text becomes an asterisk.
        Assert.Equal("*******", new LocalizationService(prefs, new FixedClock()).Localize("Signing"));
        prefs.DotMode = DotMode.Off;
        Assert.Equal("Signing", new LocalizationService(prefs, new FixedClock()).Localize("Signing"));
    }

    [Fact]
    public void Extras_RoundTripThroughJson()
    {
        var guids = new[] { Guid.NewGuid(), Guid.NewGuid() };
        var when = new DateTime(2026, 3, 4, 9, 30, 0);
        // Each value type is written with Put and read back with its own typed getter.
        var extras = Extras.Create("name", "Ann");
        extras.Put("ok", true);
        extras.Put("count", 3);
        extras.Put("volts", 2.5);
        extras.Put("when", when);
        extras.Put("id", guids[0]);
        extras.Put("ids", guids);
        extras.Put("names", new List<string> { "a", "b" });

        // The bag is serialized to JSON and a new one is parsed from it, so every check below
        // reads the parsed copy.
        var back = new Extras(extras.ToJson());

        Assert.Equal("Ann", back.GetString("name"));
        Assert.True(back.GetBool("ok"));
        Assert.Equal(3, back.GetInt("count"));
        Assert.Equal(2.5, back.GetDouble("volts"));
        // The DateTime and the GUID list must survive the round trip with exact equality.
        Assert.Equal(when, back.GetDateTime("when"));
        Assert.Equal(guids[0], back.GetGuid("id"));
        Assert.Equal(guids, back.GetGuidList("ids"));
        Assert.Equal(new[] { "a", "b" }, back.GetStringList("names"));
        Assert.False(back.HasExtra("missing"));
        // A missing key reports false from HasExtra and null from GetString.
        Assert.Null(back.GetString("missing"));
        Assert.False(Extras.Empty.HasExtra("name"));
    }

    [Fact]
    public void PersistentCache_KeepsEachTypeAcrossSessions_PerEmployee()
    {
        // Uses a real file so the second session can read what the first one wrote.
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        var access = new MemoryPrefs();
        var prefs = new AppPrefsService(access);
        var employee = Guid.NewGuid();
        prefs.EmployeeGuid = employee;
        var guids = new[] { Guid.NewGuid(), Guid.NewGuid() };
        var when = new DateTime(2026, 3, 4, 9, 30, 0);

        // The cache belongs to the current session, which follows prefs.EmployeeGuid.
        var cache = new SessionService(new UserSessionLocalDataProvider(new SqliteDb(file)), prefs).CurrentSession.PersistentCache;
        cache.Put("ids", guids);
        cache.Put("id", guids[1]);
        cache.Put("when", when);
        cache.Put("flag", true);
        cache.Put("count", 42L);
        cache.Put("text", "hello");

        // A second SessionService over a new connection to the same file must see every value.
        var reopened = new SessionService(new UserSessionLocalDataProvider(new SqliteDb(file)), prefs);
        var back = reopened.CurrentSession.PersistentCache;
        Assert.Equal(guids, back.GetGuids("ids"));
        Assert.Equal(guids[1], back.GetGuid("id"));
        Assert.Equal(when, back.GetDateTime("when"));
        Assert.True(back.GetBool("flag"));
        Assert.Equal(42L, back.GetLong("count"));
        Assert.Equal("hello", back.GetString("text"));
        // A missing key reads as null.
        Assert.Null(back.GetGuids("missing"));

        // Switching the employee switches the session, so the new employee's cache has no text.
        prefs.EmployeeGuid = Guid.NewGuid();
        Assert.Null(reopened.CurrentSession.PersistentCache.GetString("text"));
        // An empty employee GUID leaves no current session.
        prefs.EmployeeGuid = Guid.Empty;
        Assert.False(reopened.HasCurrentSession);
    }

    /// <summary>
    /// Sends both V3 and V4 calls to one fixed base address.
    /// </summary>
    class LocalApi(Uri address) : IApiUrlService
    {
        public Uri ResolveV3ApiUrl() => address;
        public Uri ResolveV4ApiUrl() => address;
    }

    [Fact]
    public async Task RemoteCall_FetchesATokenOnce_SendsIt_AndRenewsItWhenExpired()
    {
        // Binding to port 0 picks a free port. The probe is stopped so that HttpListener can take
        // the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        var tokens = 0;
        var headers = new List<string>();
        // Serves until the listener stops. GetContextAsync then throws and the loop returns.
        var serving = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); } catch { return; }
                string body;
                if (context.Request.Url.AbsolutePath == "/api/v4/MobileAuthentication")
                {
                    // Each token request returns a new token, t1 and then t2, with a life of 3600
                    // seconds.
                    body = $"{{\"token\":\"t{++tokens}\",\"expiresIn\":3600}}";
                }
                else
                {
                    headers.Add(context.Request.Headers["Authorization"]);
                    // Records the Authorization header of each API call and fails the fourth one
                    // with status 500.
                    context.Response.StatusCode = headers.Count == 4 ? 500 : 200;
                    body = "{\"companyName\":\"Acme\",\"companyCode\":\"AC\"}";
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });

        var prefs = new AppPrefsService(new MemoryPrefs()) { EmployeeGuid = Guid.NewGuid(), CloudServiceCompanyId = Guid.NewGuid() };
        var clock = new FixedClock();
        var provider = new CompanyRemoteDataProvider(new LocalApi(new Uri($"http://127.0.0.1:{port}")), clock,
            new SessionService(new UserSessionLocalDataProvider(new SqliteDb(":memory:")), prefs), Recorder<IAnalyticsService>.Create().Instance);

        Assert.Equal("Acme", await provider.GetCompanyName());
        Assert.Equal("Acme", await provider.GetCompanyName());
        // Moving the clock two hours passes the one-hour expiry, so the next call fetches t2.
        clock.Now = clock.Now.AddHours(2);
        Assert.Equal("Acme", await provider.GetCompanyName());
        // The fourth call meets the 500 and surfaces as a ServiceException.
        var failure = await Assert.ThrowsAsync<ServiceException>(provider.GetCompanyName);
        listener.Stop();

        // Four calls needed only two token fetches, and each call sent the token that was current
        // at the time.
        Assert.Equal(2, tokens);
        Assert.Equal(new[] { "Bearer t1", "Bearer t1", "Bearer t2", "Bearer t2" }, headers);
        Assert.IsType<Refit.ApiException>(failure.InnerException);
    }
}
