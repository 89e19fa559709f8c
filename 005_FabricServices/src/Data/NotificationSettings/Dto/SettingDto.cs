/*
 * One named on/off setting. Both fields are a string and a bool, so Clone yields an independent
 * copy.
 */
using System;

namespace Fabric.Services.Data.NotificationSettings.Dto {
	public class SettingDto : ICloneable {
		public string type {get;set;}
		public bool isEnabled {get;set;}

		public object Clone() {
			return MemberwiseClone();
		}
	}
}
