/*
 * Fetches the company name for the current session from the V4 API. GetCompanyName runs inside the
 * inherited WithAuthorization wrapper, which hands the lambda an auth value. The lambda builds an
 * HttpClient with a logging handler, wraps it in a Refit IApiService client, records an analytics
 * event and returns only the companyName field of the reply.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.UserSession;

namespace Fabric.Services.Data.Company
{
    public class CompanyRemoteDataProvider : BaseRemoteDataProvider, ICompanyRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;

        public CompanyRemoteDataProvider(
            IApiUrlService apiUrlService,
            IDateTimeService dateTimeService, 
            ISessionService sessionService,
            IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<string> GetCompanyName()
        {
            return WithAuthorization<string>(async (auth) =>
            {
                var httpClient = new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV4ApiUrl()
                };

                var apiService = RestService.For<IApiService>(httpClient);

                // The analytics event is logged before the request, so it is recorded even if the
                // call then throws.
                _analyticsService.Custom(
                    AnalyticsService.Feature.App,
                    AnalyticsService.Property.APICall,
                    AnalyticsService.Value.GetCompanyName);

                var dto = await apiService.GetCompanyName(auth);

                return dto.companyName;
            });
        }
    }
}
