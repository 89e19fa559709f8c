/*
 * Fetches shifts for a group of employees in one V3 request and turns the reply into one schedule
 * per requested employee. The request runs inside WithAuthorization. Dates go out in the sortable
 * "s" format and employee ids as repeated query values. Each schedule gets a new local id, the
 * caller's week start and the current time from the date-time service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.Schedule
{
    /// <summary>
    /// Reads the employees' weekly shifts through the V3 API, one schedule per employee.
    /// </summary>
    public class ScheduleRemoteDataProvider : BaseRemoteDataProvider, IScheduleRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;

        public ScheduleRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService, IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
            _analyticsService = analyticsService;
        }

        public Task<IEnumerable<Model.DataObjects.Schedule>> Get(IEnumerable<Model.DataObjects.EmployeeV2> employees, DateTime fromDate, DateTime toDate, DateTime startOfWeek)
        {
            return WithAuthorization(async (auth) =>
            {
                var service = RestService.For<IApiServiceSchedule>(new HttpClient(new HttpLoggingHandler()) { BaseAddress = _apiUrlService.ResolveV3ApiUrl() });

                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.Shifts);

                // employees is enumerated here and again when building the result. If the reply
                // lists an employee twice, only the first entry's shifts are used, and ids that
                // were not requested are ignored. The trailing ToList fixes each schedule's local
                // id and timestamp once; without it every enumeration would create new ones.
                var response = await service.GetShifts(auth, _session.CompanyId, _session.EmployeeId, employees.Select(e => e.Id).ToArray(), fromDate.ToString("s"), toDate.ToString("s"));

                // Every requested employee gets a schedule, with no shifts when the server sent none.
                return employees.Select(employee => new Model.DataObjects.Schedule
                {
                    LocalId = Guid.NewGuid(),
                    Employee = employee,
                    StartOfWeek = startOfWeek,
                    LastUpdated = _dateTimeService.Now,
                    Shifts = response.FirstOrDefault(r => r.employeeId == employee.Id)?.shifts ?? new List<Model.DataObjects.Shift>(),
                }).ToList().AsEnumerable();
            });
        }
    }
}
