/*
 * Describes one notification setting: its type codes, category, text, enabled flag and requirement
 * names. Every field is a value type or a string, so the shallow Clone gives a copy whose changes
 * don't affect the original.
 */
using System;

namespace Fabric.Services.Data.NotificationSettings.Dto {
	public class SettingsDto : ICloneable {
		public int type { get; set; }

		public string notificationTypeName { get; set; }
		public int distributionType { get; set; }
		public string category {get;set;}
		public string description {get;set;}
		public bool isEnabled {get;set;}
		public string featureFlagRequirement {get;set;}
		public string webSecurityOptionRequirement {get;set;}
		public string mobileSecurityOptionRequirement {get;set;}

		public object Clone() {
			return MemberwiseClone();
		}
	}
}
