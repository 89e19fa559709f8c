using System.Net.Http;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data
{
    /// <summary>
    /// Base of the REST providers: the API addresses, the signed-in session, and the token each
    /// call is authorized with.
    /// </summary>
    public abstract class BaseRemoteDataProvider
    {
        /// <summary>
        /// Tokens by API address and session, each with the time it expires.
        /// </summary>
        static readonly Dictionary<string, (string Token, DateTime Expires)> Tokens = new Dictionary<string, (string, DateTime)>();

        protected readonly IApiUrlService _apiUrlService;
        protected readonly IDateTimeService _dateTimeService;
        protected readonly ISessionService _sessionService;

        protected BaseRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService)
        {
            _apiUrlService = apiUrlService;
            _dateTimeService = dateTimeService;
            _sessionService = sessionService;
        }

        protected ISession _session => _sessionService.CurrentSession;

        /// <summary>
        /// Runs the call with an Authorization header value. Any failure comes out as a
        /// ServiceException with the original as its inner exception.
        /// </summary>
        protected async Task<T> WithAuthorization<T>(Func<string, Task<T>> call)
        {
            try
            {
                return await call("Bearer " + await GetToken());
            }
            catch (Exception ex)
            {
                throw new ServiceException(ex.Message, ex);
            }
        }

        /// <summary>
        /// A token kept from an earlier call until it expires, else a new one.
        /// </summary>
        async Task<string> GetToken()
        {
            var baseAddress = _apiUrlService.ResolveV4ApiUrl();
            var session = _session;
            var key = $"{baseAddress}|{session.CompanyId}|{session.EmployeeId}|{session.InstallId}";
            lock (Tokens)
            {
                if (Tokens.TryGetValue(key, out var kept) && kept.Expires > _dateTimeService.Now)
                {
                    return kept.Token;
                }
            }

            var api = RestService.For<IApiServiceBase>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = baseAddress });
            var response = await api.GetToken(new Request
            {
                companyId = session.CompanyId,
                employeeId = session.EmployeeId,
                installId = session.InstallId,
            });
            lock (Tokens)
            {
                Tokens[key] = (response.token, _dateTimeService.Now.AddSeconds(response.expiresIn));
            }
            return response.token;
        }
    }
}
