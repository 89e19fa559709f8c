/*
 * Fetches an employee's state from the V3 API. GetState runs inside WithAuthorization, which hands
 * the lambda the auth value. The lambda builds a Refit client over a logging HttpClient, records
 * an analytics event and sends the request. The time is sent as text in the sortable "s" pattern,
 * which keeps whole seconds with no offset, so any sub-second part is dropped.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.EmployeeState {
	public class EmployeeStateRemoteDataProvider : BaseRemoteDataProvider, IEmployeeStateRemoteDataProvider {
		private readonly IAnalyticsService _analyticsService;

		public EmployeeStateRemoteDataProvider(
			IApiUrlService apiUrlService,
			IDateTimeService dateTimeService,
			ISessionService sessionService,
			IAnalyticsService analyticsService)
			: base(apiUrlService, dateTimeService, sessionService) {
			_analyticsService = analyticsService;
		}

		public Task<Model.DataObjects.EmployeeState> GetState(Guid companyId, Guid employeeId, DateTime latestDateTime) {
			return WithAuthorization(async auth => {
				// A new HttpClient is built on each call, and its base address is whatever the V3
				// URL resolves to at that moment.
				var httpClient = new HttpClient(new HttpLoggingHandler()) {
					BaseAddress = _apiUrlService.ResolveV3ApiUrl()
				};

				var service = RestService.For<IApiServiceEmployeeState>(httpClient);

				_analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.GetEmployeeState);
				return await service.Get(auth, companyId, employeeId, employeeId, latestDateTime.ToString("s"));
			});
		}
	}
}
