/*
 * Reads and updates notification settings through the V4 API. Each public method runs its work
 * inside WithAuthorization, which passes in an auth value. The method then builds a logging
 * HttpClient and a Refit client, records an analytics event and calls the endpoint. Two private
 * converters translate between the grouped wire DTOs and the flat model NotificationSetting
 * objects.
 */
using Fabric.Model.DataObjects;
using Fabric.Services.Data.NotificationSettings.Dto;
using Fabric.Services.Data.UserSession;
using Refit;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Fabric.Services.Data.NotificationSettings
{
    public class NotificationSettingsRemoteDataProvider : BaseRemoteDataProvider, INotificationSettingsRemoteDataProvider
	{
		private readonly IAnalyticsService _analyticsService;
		public NotificationSettingsRemoteDataProvider(IApiUrlService apiUrlService, IDateTimeService dateTimeService, ISessionService sessionService, IAnalyticsService analyticsService)
			: base(apiUrlService, dateTimeService, sessionService)
		{
			_analyticsService = analyticsService;
		}

		public Task<IEnumerable<Model.DataObjects.NotificationSetting>> GetNotificationSettings()
		{
			return WithAuthorization<IEnumerable<Model.DataObjects.NotificationSetting>>(async (auth) =>
			{
				var handler = new HttpLoggingHandler();
				var client = new HttpClient(handler);
				client.BaseAddress = _apiUrlService.ResolveV4ApiUrl();
				var api = RestService.For<IApiServiceTimeOff>(client);
				_analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.NotificationSettings);
				var response = await api.NotificationSettings(auth);
				// The response arrives grouped, so ConvertDto flattens it before the result is
				// returned.
				return ConvertDto(response);
			});
		}

		public Task<bool> SetNotificationSetting(Model.DataObjects.NotificationSetting setting)
		{
			return WithAuthorization<bool>(async (auth) =>
			{
				var handler = new HttpLoggingHandler();
				var client = new HttpClient(handler);
				client.BaseAddress = _apiUrlService.ResolveV4ApiUrl();
				var api = RestService.For<IApiServiceTimeOff>(client);
				// The model setting is wrapped in a change request that holds exactly one entry.
				var dto = ConvertToDto(setting);
				_analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.APICall, AnalyticsService.Value.ChangeNotificationSettings);
				// The endpoint takes an array, so the single-item list becomes a one-element
				// array.
				var response = await api.ChangeNotificationSettings(auth, dto.settings.ToArray());
				// Only a 200 status counts as success; any other status, including other 2xx
				// codes, yields false.
				return response.StatusCode == HttpStatusCode.OK;
			});
		}

		private static IEnumerable<Model.DataObjects.NotificationSetting> ConvertDto(IEnumerable<NotificationSettingsDto> response)
        {
            // Flattens every group's notificationSettings into one list, so groups holding 3 and 2
            // entries give 5 settings; ToList runs the query once, so the caller gets a fixed
            // list.
            return response.SelectMany(x => x.notificationSettings).Select(x => new Model.DataObjects.NotificationSetting
            {
                Name = x.notificationTypeName,
                IsEnabled = x.isEnabled
            }).ToList();
        }

		private static ChangeNotificationSettingsDto ConvertToDto(Model.DataObjects.NotificationSetting setting)
        {
            return new ChangeNotificationSettingsDto()
            {
                settings = new List<SettingDto>() { new SettingDto(){
                        // The model's Name travels as the DTO's type field.
                        type = setting.Name,
						isEnabled = setting.IsEnabled
				}}
            };
        }
	}
}
