/*
 * Refit routes for notification settings on the v4 API, with no ids in the path. GET lists the
 * settings, and PUT sends an array and returns the raw HttpResponseMessage.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Services.Data.NotificationSettings.Dto;
using Refit;

namespace Fabric.Services.Data.NotificationSettings
{
	internal interface IApiServiceTimeOff
	{
		[Get("/api/v4/UserNotificationSettings")]
		Task<IEnumerable<NotificationSettingsDto>> NotificationSettings([Header("Authorization")] string auth);

		[Put("/api/v4/UserNotificationSettings")]
		Task<HttpResponseMessage> ChangeNotificationSettings([Header("Authorization")] string auth, [Body] SettingDto[] settings);
	}
}
