/*
 * Reads the notification settings and changes one setting, reporting success as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data.NotificationSettings
{
	public interface INotificationSettingsRemoteDataProvider
	{
		Task<IEnumerable<Model.DataObjects.NotificationSetting>> GetNotificationSettings();
		Task<bool> SetNotificationSetting(Model.DataObjects.NotificationSetting setting);
	}
}
