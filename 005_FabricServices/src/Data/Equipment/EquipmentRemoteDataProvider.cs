/*
 * Creates a piece of equipment on the V3 API and, when the model carries an image URL, attaches
 * that image in a second request. Create copies the model's fields into a CreateEquipmentDto and
 * posts it with the session's company and employee ids. It reports success as a non-null response
 * from that first post.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.Equipment.Dto;
using Fabric.Services.Data.UserSession;
using Refit;

namespace Fabric.Services.Data.Equipment {
	public class EquipmentRemoteDataProvider : BaseRemoteDataProvider, IEquipmentRemoteDataProvider {
		private readonly IAnalyticsService _analyticsService;

		public EquipmentRemoteDataProvider(
			IApiUrlService apiUrlService,
			IDateTimeService dateTimeService,
			ISessionService sessionService,
			IAnalyticsService analyticsService)
			: base(apiUrlService, dateTimeService, sessionService) {
			_analyticsService = analyticsService;
		}

		public Task<bool> Create(Model.DataObjects.Equipment request) {
			return WithAuthorization(async auth => {
				var httpClient = new HttpClient(new HttpLoggingHandler()) {
					BaseAddress = _apiUrlService.ResolveV3ApiUrl()
				};

				var api = RestService.For<IApiServiceEquipment>(httpClient);

				// The ids are read from _session when the lambda runs, so they follow whichever
				// session is current at that time.
				var companyId = _session.CompanyId;
				var employeeId = _session.EmployeeId;

				_analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.PostEquipment);

				var equipmentDto = new CreateEquipmentDto {
					id = request.Id,
					name = request.Name,
					alternateId = request.AlternatedId,
					notes = request.Notes,
					rate = request.Rate,
					description = request.Description,
					locationId = request.LocationId,
					isActive = request.IsActive,
					number = request.Number,
					equipmentTypeId = request.EquipmentTypeId
				};

				var response = await api.Post(auth, companyId, employeeId, equipmentDto);

				// The image call is made only when ImageUrl is non-empty and the server returned a
				// non-default Id, because the image is posted against that id. Otherwise only the
				// create request is sent.
				if (!string.IsNullOrEmpty(request.ImageUrl)) {
					if (response.Id != default) {
						var imageDto = new EquipmentImage() {
							url = request.ImageUrl
						};

						await api.PostImage(auth, companyId, employeeId, response.Id, imageDto);
					}
				}

				// The result comes from the create response alone; the response of the image post
				// is never inspected.
				return response != null;
			});
		}
	}
}
