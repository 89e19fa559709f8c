/*
 * Groups notification settings under a type name. Clone is shallow, so the copy shares the same
 * notificationSettings list and an item added through one shows in both.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.NotificationSettings.Dto {
	public class NotificationSettingsDto : ICloneable {
		public string notificationSettingsType {get;set;}
		public List<SettingsDto> notificationSettings {get;set;}

		public object Clone() {
			return MemberwiseClone();
		}
	}
}
