/*
 * Name-keyed publish and subscribe of string dictionaries. Notify sends data under a name,
 * Subscribe registers a handler for a name and returns a Guid token, and Unsubscribe takes that
 * token back. NotificationServiceKeys holds the names and dictionary keys for command, analytics
 * and navigation messages, and for chooser, crew and group values.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services
{
	public interface INotificationService
	{
		void Notify(string notificationName, IDictionary<string, string> data);

		/// <summary>
		/// Notify accepts any IDictionary, but handlers receive a concrete Dictionary.
		/// </summary>
		Guid Subscribe(string notificationName, Action<Dictionary<string, string>> handler);

		/// <summary>
		/// Needs the token that Subscribe returned, so callers must keep it in order to remove
		/// their handler.
		/// </summary>
		void Unsubscribe(Guid token);
	}

	/// <summary>
	/// The key strings viewModelId and action appear under both command and navigation, so only the
	/// notification name tells those messages apart.
	/// </summary>
	public static class NotificationServiceKeys
	{
		public const string CommandNotificationNameKey    = "command";
		public const string CommandDataViewModelIdKey     = "viewModelId";
		public const string CommandDataActionKey          = "action";
		public const string CommandDataActionSyncValue    = "sync";
		public const string CommandDataActionSignInValue  = "signIn";

		public const string AnalyticsNotificationNameKey  = "analytics";
		public const string AnalyticsDataEventKey         = "event";
		public const string AnalyticsDataPropertyKey      = "property";
		public const string AnalyticsDataValueKey         = "value";

		public const string NavigationNotificationNameKey = "navigation";
		public const string NavigationDataViewModelIdKey  = "viewModelId";
		public const string NavigationDataActionKey       = "action";
		public const string NavigationDataScreenKey       = "screen";
		public const string NavigationDataExtrasKey       = "extras";
		/// <summary>
		/// Navigation defines only a present action value, while command defines sync and signIn.
		/// </summary>
		public const string NavigationDataActionPresentValue  = "present";

		/// <summary>
		/// The employee and equipment keys have plural names, while the location and cost code keys
		/// are singular.
		/// </summary>
		public const string ChooserEmployeeIdKey = "employeeIds";
		public const string ChooserEmployeeNameKey = "employeeNames";
		public const string ChooserLocationIdKey   = "locationId";
		public const string ChooserLocationNameKey = "locationName";
		public const string ChooserCostCodeIdKey   = "costCodeId";
		public const string ChooserCostCodeNameKey = "costCodeName";

        public const string ChooserEquipmentIdKey = "equipmentGuids";
        public const string ChooserEquipmentNameKey = "equipmentNames";

        public const string CrewId   = "crewId";
		public const string CrewName = "crewName";

		/// <summary>
		/// The key string for GroupGuid is groupId, not groupGuid.
		/// </summary>
		public const string GroupGuid   = "groupId";
		public const string GroupName   = "groupName";
		public const string GroupMember = "groupMember";
	}
}
