/*
 * Sends punch changes to the V3 punch route and returns the server's reply. SendPunchChanges makes
 * the request inside WithAuthorization, with a new HttpClient per call and an analytics event
 * before the post. DeletePunches builds a change set containing only deletes and routes it through
 * SendPunchChanges, so both paths share the same request code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Services.Data.Punch.Dto;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.Punch
{
    /// <summary>
    /// Sends punch creates, updates and deletes through the V3 API.
    /// </summary>
    public class PunchRemoteDataProvider : BaseRemoteDataProvider, IPunchRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;

        public PunchRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService, IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<PunchResponseDto> SendPunchChanges(PunchChangeSet changeSet)
        {
            return WithAuthorization(async (auth) =>
            {
                var service = RestService.For<IApiServicePunch>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.Punch);

                // The change set is posted under the session's company and employee ids, and the
                // reply is returned unchanged.
                return await service.Post(auth, _session.CompanyId, _session.EmployeeId, changeSet);
            });
        }

        /// <summary>
        /// Deletes a time record's start and stop punches; a missing punch id is left out.
        /// </summary>
        public Task<PunchResponseDto> DeletePunches(Guid employeeId, Guid? startPunchId, DateTime startDate, DateTime endDate, Guid? stopPunchId)
        {
            // Only ids with a value go into Deletes. With a start id set and the stop id null,
            // Deletes holds just the start id. With both null, a set with no deletes is still
            // sent. Creates and Updates are empty lists, the given employee is the only one
            // listed, and the modified time comes from the date-time service.
            return SendPunchChanges(new PunchChangeSet
            {
                EmployeeIds = new List<Guid> { employeeId },
                StartDate = startDate,
                EndDate = endDate,
                Creates = new List<Services.Punch>(),
                Updates = new List<Services.Punch>(),
                Deletes = new[] { startPunchId, stopPunchId }.Where(id => id.HasValue).Select(id => id.Value).ToList(),
                DeviceTypeId = DeviceType.Connect,
                ModifiedDate = _dateTimeService.Now,
            });
        }
    }
}
