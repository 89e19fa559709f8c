/*
 * Fetches pay periods for the current session's company and employee. One overload asks the V3 API
 * for all periods between two dates. The other asks the V4 API for the period of a single target
 * date. Both run inside WithAuthorization, record an analytics event, send dates as yyyy-MM-dd and
 * convert the response DTOs into model PayPeriod objects.
 */
using System;
using Fabric.Model.DataObjects;
using Refit;
using Fabric.Services.Data.PayPeriod.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Services.Data.UserSession;

namespace Fabric.Services.Data.PayPeriod
{
    public class PayPeriodRemoteDataProvider : BaseRemoteDataProvider, IPayPeriodRemoteDataProvider
    {
        private readonly IAnalyticsService _analyticsService;
        public PayPeriodRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService, IAnalyticsService analyticsService)
            : base(apiUrlService, dateTimeService, sessionService)
        {
			_analyticsService = analyticsService;
        }

        public Task<IEnumerable<Model.DataObjects.PayPeriod>> Get(DateTime startDate, DateTime stopDate)
        {
            return WithAuthorization<IEnumerable<Model.DataObjects.PayPeriod>>(async (auth) =>
            {
                var handler = new HttpLoggingHandler();
                var client = new HttpClient(handler);
                client.BaseAddress = _apiUrlService.ResolveV3ApiUrl();
                var api = RestService.For<IApiServicePayPeriod>(client);
                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PayPeriod);
                // Company and employee come from the session, not from the caller. The date format
                // drops the time of day, so only the calendar date reaches the API.
                var response = await api.Get(auth, _session.CompanyId, _session.EmployeeId, startDate.ToString("yyyy-MM-dd"), stopDate.ToString("yyyy-MM-dd"));
                return ConvertDto(response);
            });
        }

        public Task<Model.DataObjects.PayPeriod> Get(DateTime targetDate)
        {
            return WithAuthorization<Model.DataObjects.PayPeriod>(async (auth) =>
            {
                var handler = new HttpLoggingHandler();
                var client = new HttpClient(handler);
                client.BaseAddress = _apiUrlService.ResolveV4ApiUrl();
                var api = RestService.For<IApiServicePayPeriod>(client);
                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PayPeriod);
                var response = await api.Get(auth, targetDate.ToString("yyyy-MM-dd"));
                // The response is a single DTO, so this call resolves to the PayPeriodModelDto
                // overload of ConvertDto.
                return ConvertDto(response);
            });
        }

        private static IEnumerable<Model.DataObjects.PayPeriod> ConvertDto(IEnumerable<PayPeriodResponseDto> response)
        {
            // Select is lazy: the mapping runs only when the caller enumerates, and it runs again
            // on each enumeration.
            return response.Select(x => new Model.DataObjects.PayPeriod
            {
                StartDate = x.startDate,
                StopDate = x.endDate,
                IsClosed = x.state != null && x.state.Equals("Closed"),
                Id = x.id,
                IsDailyApproval = x.IsDailyApproval
            });
        }

        private static Model.DataObjects.PayPeriod ConvertDto(PayPeriodModelDto response)
        {
            return new Model.DataObjects.PayPeriod
            {
                StartDate = response.startDate,
                StopDate = response.endDate,
                IsClosed = response.state == 1,
                Id = response.payPeriodId,
                IsDailyApproval = response.IsDailyApproval
            };
        }
    }
}
