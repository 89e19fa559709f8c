// Stands in for the cloud the app calls: one HTTPS host on 127.0.0.1 for the REST API, DynamoDB, S3 and Google Places.
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Fabric.Stubs.Server;

public static class ServerApp
{
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>
    /// Options: --port (0 takes a free one; default 5443), --data (the seed file), --cert and --key
    /// (PEM files that make-cert.sh writes; by default cert/server.crt and cert/server.key beside the program).
    /// </summary>
    public static WebApplication Build(params string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var config = builder.Configuration;
        var certificate = X509Certificate2.CreateFromPemFile(
            config["cert"] ?? Path.Combine(AppContext.BaseDirectory, "cert", "server.crt"),
            config["key"] ?? Path.Combine(AppContext.BaseDirectory, "cert", "server.key"));
        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.Listen(IPAddress.Loopback, int.Parse(config["port"] ?? "5443"), listen => listen.UseHttps(certificate)));
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var store = new Store(config["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        builder.Services.AddSingleton(store);
        // Enums come as names (as Refit sends them by default) or as numbers.
        builder.Services.ConfigureHttpJsonOptions(json => json.SerializerOptions.Converters.Add(new System.Text.Json.Serialization.JsonStringEnumConverter()));

        var app = builder.Build();
        // One call at a time, so the handlers share the store without further locking.
        var gate = new SemaphoreSlim(1);
        app.Use(async (context, next) =>
        {
            await gate.WaitAsync();
            try { await next(context); }
            finally { gate.Release(); }
        });

        app.MapGet("/healthz/live", () => Results.Text("healthy"));
        app.MapPost("/api/v4/MobileAuthentication", (TokenRequest request) =>
        {
            var employee = store.Employee(request.EmployeeId);
            if (request.CompanyId != store.Data.Company.Id || employee == null || !employee.IsActive || string.IsNullOrEmpty(request.InstallId))
                return Results.Unauthorized();
            const int seconds = 3600;
            return Results.Ok(new { token = store.IssueToken(request.CompanyId, request.EmployeeId, seconds), expiresIn = seconds });
        });

        // Every other API route needs a token from the call above, and a V3 route's company must be the token's.
        var api = app.MapGroup("").AddEndpointFilter(async (context, next) =>
        {
            var http = context.HttpContext;
            var caller = store.CallerFor(http.Request.Headers.Authorization.ToString());
            if (caller == null) return Results.Unauthorized();
            if (http.Request.RouteValues.TryGetValue("companyId", out var companyId) && !Guid.Parse((string)companyId).Equals(caller.CompanyId))
                return Results.StatusCode(StatusCodes.Status403Forbidden);
            http.Items[nameof(Caller)] = caller;
            return await next(context);
        });
        RestV3.Map(api, store);
        RestV4.Map(app, api, store);
        Aws.Map(app, store);
        Places.Map(app, store);
        CloudService.Map(app, store);
        return app;
    }

    public static Caller Me(this HttpContext http) => (Caller)http.Items[nameof(Caller)];

    public record TokenRequest(Guid CompanyId, Guid EmployeeId, string InstallId);
}
