/*
 * Reduces a server reply about recalculation to a single bool. Each method runs inside the base
 * class's WithAuthorization, which passes in the Authorization value. The method then builds a
 * fresh HttpClient with a logging handler against the V3 or V4 base URL, records an analytics
 * event and makes one request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Services.Data.Timesheet.Dto;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.Policy
{
    /// <summary>
    /// Asks whether the server has finished recalculating after a punch or timesheet change.
    /// </summary>
    public class PolicyRemoteDataProvider : BaseRemoteDataProvider, IPolicyRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;

        public PolicyRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService, IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<bool> HasTimeCardsProcessed(Guid employeeId, DateTime startDate, DateTime endDate, Guid rowKey)
        {
            return WithAuthorization(async (auth) =>
            {
                // A new client and HttpClient are built on every call; nothing is shared between
                // calls.
                var service = RestService.For<IApiServicePolicy>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.GetPolicyStatus);

                // The session's company and employee ids fill companyId and userId; the employee
                // being asked about goes in employeeId. Dates use the sortable "s" form,
                // yyyy-MM-ddTHH:mm:ss with no offset.
                var status = await service.GetPolicyStatus(auth, _session.CompanyId, _session.EmployeeId, employeeId, startDate.ToString("s"), endDate.ToString("s"), rowKey);
                return status.isComplete;
            });
        }

        /// <summary>
        /// True once every listed change is complete.
        /// </summary>
        public Task<bool> HasTimesheetsProcessed(List<TimeRecordStatusDto> statuses)
        {
            return WithAuthorization(async (auth) =>
            {
                var service = RestService.For<IApiServicePolicy>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV4ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.GetTimesheetPolicyStatusMultiple);

                var results = await service.GetStatuses(auth, statuses);
                // Each returned status must have IsComplete equal to true. All is true for an
                // empty reply, so an empty result counts as processed.
                return results.All(s => s.IsComplete == true);
            });
        }
    }
}
