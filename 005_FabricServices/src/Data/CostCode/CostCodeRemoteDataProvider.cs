/*
 * Reads and creates cost codes through the V3 API on behalf of the current session. Both methods
 * run inside the inherited WithAuthorization wrapper. Each builds a fresh HttpClient with a
 * logging handler and a Refit IApiServiceCostCode client, takes the company and employee ids from
 * the session, logs an analytics event and makes one request. GetForLocation turns the reply into
 * model cost codes, and Create turns a CostCodeDetail into a CreateCostCodeDto.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using Refit;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.UserSession;
using System.Linq;
using Fabric.Services.Data.CostCode.Dto;

namespace Fabric.Services.Data.CostCode
{
    public class CostCodeRemoteDataProvider : BaseRemoteDataProvider, ICostCodeRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;

        public CostCodeRemoteDataProvider(
            IApiUrlService apiUrlService, 
            IDateTimeService dateTimeService, 
            ISessionService sessionService,
            IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<IEnumerable<Model.DataObjects.CostCode>> GetForLocation(Guid locationId)
        {
            return WithAuthorization<IEnumerable<Model.DataObjects.CostCode>>(async (auth) =>
            {
                var httpClient = new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV3ApiUrl()
                };

                var apiService = RestService.For<IApiServiceCostCode>(httpClient);
                var companyId = _session.CompanyId;
                var employeeId = _session.EmployeeId;

                _analyticsService.Custom(
                    AnalyticsService.Feature.App,
                    AnalyticsService.Property.APICall,
                    AnalyticsService.Value.GetForLocation);

                var response = await apiService.GetForLocation(auth, companyId, employeeId, locationId);

                // Inactive entries are dropped, and only description and id are kept, as Name and
                // Id. Where and Select are deferred, so this mapping runs when the caller
                // enumerates the result, after the request has finished.
                return response
                    .Where(z => z.isActive)
                    .Select(y => new Model.DataObjects.CostCode
                    {
                        Name = y.description,
                        Id = y.id
                    });
            });
        }

        public Task<bool> Create(CostCodeDetail request)
        {
            return WithAuthorization<bool>(async (auth) =>
            {
                var httpClient = new HttpClient(new HttpLoggingHandler())
                {
                    BaseAddress = _apiUrlService.ResolveV3ApiUrl()
                };

                var apiService = RestService.For<IApiServiceCostCode>(httpClient);
                var companyId = _session.CompanyId;
                var employeeId = _session.EmployeeId;

                _analyticsService.Custom(
                    AnalyticsService.Feature.App,
                    AnalyticsService.Property.APICall,
                    AnalyticsService.Value.PostCostCode);

                // Build languages output for API service
                List<CostCodeLanguage> languages = new List<CostCodeLanguage>();
                // A name is added only if it has visible characters. With SpanishName "  " and
                // FrenchName "Nom", the list holds one French entry.
                if (!string.IsNullOrWhiteSpace(request.SpanishName))
                    languages.Add(new CostCodeLanguage()
                    {
                        description = request.SpanishName,
                        languageType = "Spanish",
                    });

                if (!string.IsNullOrWhiteSpace(request.FrenchName))
                    languages.Add(new CostCodeLanguage()
                    {
                        description = request.FrenchName,
                        languageType = "French",
                    });

                // New cost codes are always sent as active with type "Start". An empty language
                // list is replaced by null, so no empty collection is set on the payload.
                var dto = new CreateCostCodeDto
                {
                    id = request.Id,
                    description = request.Description,
                    activityNumber = request.Number,
                    notes = request.Notes,
                    isActive = true,
                    type = "Start",
                    languages = languages.Count == 0 ? null : languages
                };

                var response = await apiService.Post(auth, companyId, employeeId, dto);
                // Success means only that the reply was non-null. An exception from Post is not
                // caught here and leaves this lambda.
                return response != null;
            });
        }
    }
}
