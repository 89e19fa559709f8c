/*
 * Reports whether the v4 API answers its liveness check: a new HttpClient with logging and a
 * ten-second timeout sends GET healthz/live against the resolved base address, and the result is
 * true only for a success status whose body equals "healthy", ignoring case.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;

namespace Fabric.Services.Data.HealthCheck;

public class HealthCheckRemoteDataProvider(IApiUrlService apiUrlService,
    IDateTimeService dateTimeService,
    ISessionService sessionService) : BaseRemoteDataProvider(apiUrlService, dateTimeService, sessionService), IHealthCheckRemoteDataProvider
{
    public async Task<bool> IsApiReachable()
    {
        var httpClient = new HttpClient(new HttpLoggingHandler())
        {
            BaseAddress = _apiUrlService.ResolveV4ApiUrl(),
            Timeout = TimeSpan.FromSeconds(10)
        };

        var requestMessage = new HttpRequestMessage(HttpMethod.Get, "healthz/live");

        var isReachable = false;
        try
        {
            // Any exception here, including the timeout firing or a network failure, is caught
            // below and yields false.
            var result = await httpClient.SendAsync(requestMessage);
            if (result.IsSuccessStatusCode)
            {
                var resultString = await result.Content.ReadAsStringAsync() ?? string.Empty;
                // A success status with any other body, such as an empty one, still counts as
                // unreachable.
                isReachable = resultString.Equals("healthy", StringComparison.InvariantCultureIgnoreCase);
            }
            else
            {
                isReachable = false;
            }
        }
        catch (Exception)
        {
            isReachable = false;
        }

        return isReachable;
    }
}
