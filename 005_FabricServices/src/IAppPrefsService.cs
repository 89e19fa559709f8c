/*
 * Application preferences as typed properties. They cover cloud and API endpoints, the signed-in
 * employee, show and sort choices for employees, locations, cost codes and equipment, approval
 * texts in English, Spanish and French, daylight-savings values, feature flags and
 * location-permission prompts. Most are read-write. Some, such as the daylight-savings values, the
 * feature flags, the help and privacy URLs and SyncAttempt, are read-only, and LastRefreshDate can
 * only be set.
 */
using System;
using Fabric.Services.Enums;

namespace Fabric.Services
{
	public interface IAppPrefsService
	{
		string ApprovalMessageEn { get; set; }
		string ApprovalMessageEs { get; set; }
		string ApprovalMessageFr { get; set; }
		string ApprovalSignature { get; set; }
		AutoSyncInterval AutoSync { get; set; }
		int AwsEnvironment { get; set; }
		Guid CloudServiceCompanyId { get; set; }
		string CloudServiceCustomUrl { get; set; }
		string CloudServiceUrl { get; set; }
		string CloudServiceEmail { get; set; }
		string CloudServiceAuthToken { get; set; }
		string CloudServiceNickname { get; set; }
		string CompanyName { get; set; }
		Format CostCodeShow { get; set; }
        CostCodeSortOrder CostCodeSortBy { get; set; }
		/// <summary>
		/// Read-only daylight-savings values: start and end as longs, the delta as an int, and
		/// whether to follow the setting.
		/// </summary>
		int DaylightSavingsDelta { get; }
		long DaylightSavingsEnd { get; }
		bool DaylightSavingsFollowSetting { get; }
		long DaylightSavingsStart { get; }
		/// <summary>
		/// The default cost code and location ids are strings, while EmployeeGuid and
		/// CloudServiceCompanyId are Guid.
		/// </summary>
		string DefaultCostCodeName { get; set; }
		string DefaultCostCodeGuid { get; set; }
		bool DefaultCostCodeEnabled { get; set; }
		string DefaultLocationName { get; set; }
		string DefaultLocationGuid { get; set; }
		bool DefaultLocationEnabled { get; set; }
		string DeviceToken { get; set; }
		DotMode DotMode { get; set; }
		string EmployeeData { get; set; }
        DisplayOrder EmployeeDisplayOrder { get; set; }
		Guid EmployeeGuid { get; set; }
		int EmployeeLanguage { get; set; }
		string EmployeeName { get; set; }
		long EmployeePermissions { get; set; }
		Format EmployeeShow { get; set; }
		SortOrder EmployeeSortBy { get; set; }
		int EnvironmentId { get; set; }
		string EnvironmentName { get; set; }
		/// <summary>
		/// A second, separate set of approval signature and message properties, with the languages
		/// spelled out in full.
		/// </summary>
		string MobileApprovalSignature { get; set; }
		string MobileApprovalMessageEnglish { get; set; }
		string MobileApprovalMessageSpanish { get; set; }
		string MobileApprovalMessageFrench { get; set; }
		string InstallId { get; set; }
		bool IsElapsedTimeDisabled { get; }
		bool IsJobClockReaderEnabled { get; }
		bool IsSaasApp { get; }        
		int LatestTimeRecordOffset { get; }
		Format LocationShow { get; set; }
		/// <summary>
		/// Location sorting is an int, while employee and cost code sorting use enums.
		/// </summary>
		int LocationSortBy { get; set; }
		LogLevelStatus LogLevel { get; set; }
		int MaxContiguousTimeBlock { get; set; }
		int MaxTimeSpan { get; set; }
        DayOfWeek StartDayOfWeek { get; set; }
		string SyncAttempt { get; }
		int TimeCardPolicyCheckTimeOut { get; }
		/// <summary>
		/// Each API has both a default URL and a custom URL, the same pairing as the cloud service
		/// URLs.
		/// </summary>
		string V3ApiUrl { get; set; }
		string V3ApiCustomUrl { get; set; }
		string V4ApiUrl { get; set; }
		string V4ApiCustomUrl { get; set; }
		string AwsApiUrl { get; set; }
		string GooglePlacesApiUrl { get; set; }
		bool IsFeatureFlagTimeOffEnabled { get; }
		bool IsFeatureFlagSchedulesEnabled { get; }
		string OnlineHelpUrl { get; }
		string PrivacyPolicyUrl { get; }
		/// <summary>
		/// Write-only, so the value cannot be read back through this interface.
		/// </summary>
		string LastRefreshDate { set; }
		/// <summary>
		/// An int rather than a bool, unlike the other switches here.
		/// </summary>
		int EnableBlazorScreens { get; set; }
		string RefreshPruneCriteria { get; }
		string JobsiteFilterPrefix { get; }

		// geotrakker seetings
		bool RequireLocationServices { get; set; }
	    bool DidPromptForPermissionLocationBasic { get; set; }
	    bool DidPromptForPermissionLocationBackground { get; set; }
        bool DidPromptForPermissionAlarm { get; set; }
	    bool ShowCrewConfirmation { get; set; }
	    bool AskOutJobsite { get; set; }
		bool RequireFix { get; set; }
		bool SendAfterClockIn { get; set; }
		bool AutoLogout { get; set; }
		/// <summary>
		/// Comments on single and group clock events each have an int prompt setting and a separate
		/// bool flag.
		/// </summary>
		int AllowClockEventCommentPrompt { get; set; }
		bool AllowClockEventComment { get; set; }
		int AllowGroupClockEventCommentPrompt { get; set; }
		bool AllowGroupClockEventComment { get; set; }
		bool ShowEmployeeConfirmation { get; set; }
        /// <summary>
        /// Equipment show and sort settings are ints, not the Format and sort enums used for
        /// employees.
        /// </summary>
        int EquipmentShow { get; set; }
        int EquipmentSortBy { get; set; }
		bool UseEquipment{ get; set; }
		/// <summary>
		/// A read-only string, while LastRefreshDate can only be set.
		/// </summary>
		string LastSyncDate { get; }
	}
}
