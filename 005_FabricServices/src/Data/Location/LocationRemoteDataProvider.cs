/*
 * Creates a location on the V3 API for the current session. Create runs inside WithAuthorization,
 * builds a Refit client from a logging HttpClient and records an analytics event. It then maps the
 * LocationDetail to a CreateLocationDto and posts it with the session's company and employee ids.
 * It returns true when a non-null response comes back.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.Location.Dto;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.Location {
	public class LocationRemoteDataProvider : BaseRemoteDataProvider, ILocationRemoteDataProvider {
		private readonly IAnalyticsService _analyticsService;

		public LocationRemoteDataProvider(
			IApiUrlService apiUrlService,
			IDateTimeService dateTimeService,
			ISessionService sessionService,
			IAnalyticsService analyticsService)
			: base(apiUrlService, dateTimeService, sessionService) {
			_analyticsService = analyticsService;
		}

		public Task<bool> Create(LocationDetail request) {
			return WithAuthorization(async auth => {
				var httpClient = new HttpClient(new HttpLoggingHandler()) {
					BaseAddress = _apiUrlService.ResolveV3ApiUrl()
				};

				var service = RestService.For<IApiServiceEmployee>(httpClient);

				// The ids are read from _session when the lambda runs, so they follow whichever
				// session is current at that moment.
				var companyId = _session.CompanyId;
				var employeeId = _session.EmployeeId;

				_analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PostLocation);

				var locationDto = new CreateLocationDto {
					id = request.Id,
					name = request.Name,
					siteNumber = request.Number,
					notes = request.Comments,
					contactName = request.Contact,
					phone = request.HomePhone,
					mobile = request.MobilePhone,
					email = request.Email,
					address1 = request.Address1,
					address2 = request.Address2,
					city = request.City,
					state = request.State,
					zip = request.Zip,
					latitude = request.Latitude,
					longitude = request.Longitude,
					status = request.Status
				};

				var locationResponse = await service.Post(auth, companyId, employeeId, locationDto);

				return locationResponse is not null;
			});
		}
	}
}
