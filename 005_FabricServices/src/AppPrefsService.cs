/*
 * Exposes the app's saved settings as typed properties, each one passing straight through to the
 * injected IAppPrefsAccess store under a fixed string key. Each getter hands the store a fallback
 * value along with the key, and each setter writes immediately; nothing is cached in this class.
 * Booleans are kept as the ints 1 and 0, enums as their int values, and the start day of the week
 * as its name string. Several properties share a key, so writing one also changes what another
 * reads.
 */
using System;
using System.Text;
using Fabric.Services.Enums;

namespace Fabric.Services
{
    /// <summary>
    /// Holds no state beyond the store reference, so two instances built over the same store see
    /// the same values.
    /// </summary>
    public class AppPrefsService : IAppPrefsService
    {
        /// <summary>
        /// The only backing store. Every property reads and writes through it, so the store decides
        /// how values persist and what comes back for an absent key.
        /// </summary>
        private readonly IAppPrefsAccess _appPrefsAccess;
        /// <summary>
        /// Fallback passed for the "maxTimeSpan" key when MaxTimeSpan is read.
        /// </summary>
        private const int DEFAULT_MAX_TIMESPAN = 14;
        /// <summary>
        /// Fallback passed for the "maxContiguousTimeBlock" key when MaxContiguousTimeBlock is
        /// read.
        /// </summary>
        private const int DEFAULT_MAX_CONTIGUOUS_TIMEBLOCK = 8;

        /// <summary>
        /// The access object is kept as given. A null is not rejected here and would only fail on
        /// the first property access.
        /// </summary>
        public AppPrefsService(IAppPrefsAccess appPrefsAccess)
        {
            _appPrefsAccess = appPrefsAccess;
        }

        /// <summary>
        /// Shares the "approvalMessageEn" key with MobileApprovalMessageEnglish. This one passes
        /// null as the fallback and that one passes an empty string, so the two differ only when
        /// nothing is stored.
        /// </summary>
        public string ApprovalMessageEn
        {
            get
            {
                return _appPrefsAccess.GetString("approvalMessageEn", null);
            }
            set
            {
                _appPrefsAccess.SetString("approvalMessageEn", value);
            }
        }

        /// <summary>
        /// Shares "approvalMessageEs" with MobileApprovalMessageSpanish; the null fallback here is
        /// the only difference between them.
        /// </summary>
        public string ApprovalMessageEs
        {
            get
            {
                return _appPrefsAccess.GetString("approvalMessageEs", null);
            }
            set
            {
                _appPrefsAccess.SetString("approvalMessageEs", value);
            }
        }

        /// <summary>
        /// Shares "approvalMessageFr" with MobileApprovalMessageFrench; the null fallback here is
        /// the only difference between them.
        /// </summary>
        public string ApprovalMessageFr
        {
            get
            {
                return _appPrefsAccess.GetString("approvalMessageFr", null);
            }
            set
            {
                _appPrefsAccess.SetString("approvalMessageFr", value);
            }
        }

        /// <summary>
        /// Uses the same key and the same null fallback as MobileApprovalSignature, so the two
        /// properties always read and write the same value.
        /// </summary>
        public string ApprovalSignature
        {
            get
            {
                return _appPrefsAccess.GetString("approvalSignature", null);
            }
            set
            {
                _appPrefsAccess.SetString("approvalSignature", value);
            }
        }

        /// <summary>
        /// Stored as the enum's int value, with Twelve_Hr as the fallback. The cast back does not
        /// check that the number is a defined AutoSyncInterval member, so an unexpected stored int
        /// comes back as an unnamed enum value.
        /// </summary>
        public AutoSyncInterval AutoSync
        {
            get
            {
                return (AutoSyncInterval)_appPrefsAccess.GetInt("autoSync", (int)AutoSyncInterval.Twelve_Hr);
            }
            set
            {
                _appPrefsAccess.SetInt("autoSync", (int)value);
            }
        }

        /// <summary>
        /// Plain int with fallback 0; no mapping to named values is applied here.
        /// </summary>
        public int AwsEnvironment
        {
            get
            {
                return _appPrefsAccess.GetInt("awsEnvironment", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("awsEnvironment", value);
            }
        }

        /// <summary>
        /// Stored under "cloudServiceCompanyGuid" through GetGuid. Guid.Empty is the fallback, so
        /// reading Guid.Empty means nothing usable came back from the store.
        /// </summary>
        public Guid CloudServiceCompanyId
        {
            get
            {
                return _appPrefsAccess.GetGuid("cloudServiceCompanyGuid", Guid.Empty);
            }
            set
            {
                _appPrefsAccess.SetGuid("cloudServiceCompanyGuid", value);
            }
        }

        /// <summary>
        /// Falls back to an empty string, while CloudServiceUrl falls back to a fixed host. This
        /// class only stores the two values and does not choose between them.
        /// </summary>
        public string CloudServiceCustomUrl
        {
            get
            {
                return _appPrefsAccess.GetString("cloudServiceCustomUrl", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("cloudServiceCustomUrl", value);
            }
        }

        public string CloudServiceUrl
        {
            get
            {
                return _appPrefsAccess.GetString("cloudServiceUrl", "services.timetrack.example");
            }
            set
            {
                _appPrefsAccess.SetString("cloudServiceUrl", value);
            }
        }

        /// <summary>
        /// Stored under "jobClockNetEmail", a key that does not match the property name. Changing
        /// the key would stop this property from reading values already saved under the old one.
        /// </summary>
        public string CloudServiceEmail
        {
            get
            {
                return _appPrefsAccess.GetString("jobClockNetEmail", null);
            }
            set
            {
                _appPrefsAccess.SetString("jobClockNetEmail", value);
            }
        }

        /// <summary>
        /// Kept as plain text under its own key, with a null fallback.
        /// </summary>
        public string CloudServiceAuthToken
        {
            get
            {
                return _appPrefsAccess.GetString("cloudServiceAuthToken", null);
            }
            set
            {
                _appPrefsAccess.SetString("cloudServiceAuthToken", value);
            }
        }

        public string CompanyName
        {
            get
            {
                return _appPrefsAccess.GetString("companyName", null);
            }
            set
            {
                _appPrefsAccess.SetString("companyName", value);
            }
        }

        /// <summary>
        /// Int-backed Format with Full_Name as the fallback. It follows the same pattern as
        /// EmployeeShow and LocationShow, but each uses its own key.
        /// </summary>
        public Format CostCodeShow
        {
            get
            {
                return (Format)_appPrefsAccess.GetInt("costCodeShow", (int)Format.Full_Name);
            }
            set
            {
                _appPrefsAccess.SetInt("costCodeShow", (int)value);
            }
        }

        /// <summary>
        /// Stored under "jobClockNetNickname", which likewise does not follow the property name.
        /// </summary>
        public string CloudServiceNickname
        {
            get
            {
                return _appPrefsAccess.GetString("jobClockNetNickname", null);
            }
            set
            {
                _appPrefsAccess.SetString("jobClockNetNickname", value);
            }
        }

        /// <summary>
        /// Int-backed CostCodeSortOrder that falls back to Code when nothing is stored.
        /// </summary>
        public Fabric.Services.Enums.CostCodeSortOrder CostCodeSortBy
        {
            get
            {
                return (CostCodeSortOrder)_appPrefsAccess.GetInt("costCodeSortBy", (int)CostCodeSortOrder.Code);
            }
            set
            {
                _appPrefsAccess.SetInt("costCodeSortBy", (int)value);
            }
        }

        /// <summary>
        /// Read-only: no setter exists, so this class never writes "daylightSavingsDelta", and a
        /// read with nothing stored gives 0.
        /// </summary>
        public int DaylightSavingsDelta
        {
            get
            {
                return _appPrefsAccess.GetInt("daylightSavingsDelta", 0);
            }
        }

        /// <summary>
        /// Read-only long with fallback 0; no unit conversion is done here.
        /// </summary>
        public long DaylightSavingsEnd
        {
            get
            {
                return _appPrefsAccess.GetLong("daylightSavingsEnd", 0);
            }
        }

        /// <summary>
        /// Only a stored 1 reads as true. The fallback 0, and any other number such as 2, read as
        /// false.
        /// </summary>
        public bool DaylightSavingsFollowSetting
        {
            get
            {
                var v = _appPrefsAccess.GetInt("daylightSavingsFollowSettingValue", 0);
                return v == 1;
            }
        }

        /// <summary>
        /// Read-only long with fallback 0, the counterpart of DaylightSavingsEnd.
        /// </summary>
        public long DaylightSavingsStart
        {
            get
            {
                return _appPrefsAccess.GetLong("daylightSavingsStart", 0);
            }
        }

        /// <summary>
        /// Falls back to an empty string, unlike DefaultCostCodeGuid, which falls back to null.
        /// </summary>
        public string DefaultCostCodeName
        {
            get
            {
                return _appPrefsAccess.GetString("defaultCostCodeName", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("defaultCostCodeName", value);
            }
        }

        /// <summary>
        /// Kept as a string rather than through GetGuid as EmployeeGuid is, so no Guid parsing
        /// happens and any text round-trips unchanged.
        /// </summary>
        public string DefaultCostCodeGuid
        {
            get
            {
                return _appPrefsAccess.GetString("defaultCostCodeGuid", null);
            }
            set
            {
                _appPrefsAccess.SetString("defaultCostCodeGuid", value);
            }
        }

        /// <summary>
        /// Stored under "defaultCostCodeActive". True is written as 1 and false as 0, and the
        /// getter treats only 1 as true.
        /// </summary>
        public bool DefaultCostCodeEnabled
        {
            get
            {
                return _appPrefsAccess.GetInt("defaultCostCodeActive", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("defaultCostCodeActive", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// The location properties use "jobsite" keys, so the property names and the stored keys
        /// differ.
        /// </summary>
        public string DefaultLocationName
        {
            get
            {
                return _appPrefsAccess.GetString("defaultJobsiteName", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("defaultJobsiteName", value);
            }
        }

        /// <summary>
        /// String with a null fallback, stored under "defaultJobsiteGuid".
        /// </summary>
        public string DefaultLocationGuid
        {
            get
            {
                return _appPrefsAccess.GetString("defaultJobsiteGuid", null);
            }
            set
            {
                _appPrefsAccess.SetString("defaultJobsiteGuid", value);
            }
        }

        /// <summary>
        /// Stored under "defaultJobsiteActive" with the same 1/0 encoding as the other flags.
        /// </summary>
        public bool DefaultLocationEnabled
        {
            get
            {
                return _appPrefsAccess.GetInt("defaultJobsiteActive", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("defaultJobsiteActive", value == true ? 1 : 0);
            }
        }

        public string DeviceToken
        {
            get
            {
                return _appPrefsAccess.GetString("deviceToken", null);
            }
            set
            {
                _appPrefsAccess.SetString("deviceToken", value);
            }
        }

        /// <summary>
        /// Stored under "localizationDotMode" as an int, with Display as the fallback.
        /// </summary>
        public DotMode DotMode
        {
            get
            {
                return (Enums.DotMode)_appPrefsAccess.GetInt("localizationDotMode", (int)Enums.DotMode.Display);
            }
            set
            {
                _appPrefsAccess.SetInt("localizationDotMode", (int)value);
            }
        }

        /// <summary>
        /// Opaque string, stored and returned unchanged with a null fallback.
        /// </summary>
        public string EmployeeData
        {
            get
            {
                return _appPrefsAccess.GetString("employeeData", null);
            }
            set
            {
                _appPrefsAccess.SetString("employeeData", value);
            }
        }

        /// <summary>
        /// Raw int with fallback 0; interpreting the number is left to callers.
        /// </summary>
        public int EmployeeLanguage
        {
            get
            {
                return _appPrefsAccess.GetInt("employeeLanguage", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("employeeLanguage", value);
            }
        }

        public string EmployeeName
        {
            get
            {
                return _appPrefsAccess.GetString("employeeName", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("employeeName", value);
            }
        }

        public int EnvironmentId
        {
            get
            {
                return _appPrefsAccess.GetInt("environmentId", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("environmentId", value);
            }
        }

        /// <summary>
        /// Falls back to "PROD", while the separate EnvironmentId key falls back to 0, so with an
        /// empty store the two do not describe each other.
        /// </summary>
        public string EnvironmentName
        {
            get
            {
                return _appPrefsAccess.GetString("environmentName", "PROD");
            }
            set
            {
                _appPrefsAccess.SetString("environmentName", value);
            }
        }

        /// <summary>
        /// Int-backed DisplayOrder that falls back to First_Last.
        /// </summary>
        public DisplayOrder EmployeeDisplayOrder
        {
            get
            {
                return (Enums.DisplayOrder)_appPrefsAccess.GetInt("employeeDisplayOrder", (int)Enums.DisplayOrder.First_Last);
            }
            set
            {
                _appPrefsAccess.SetInt("employeeDisplayOrder", (int)value);
            }
        }

        /// <summary>
        /// Read and written through GetGuid/SetGuid, with Guid.Empty as the fallback.
        /// </summary>
        public Guid EmployeeGuid
        {
            get
            {
                return _appPrefsAccess.GetGuid("employeeGuid", Guid.Empty);
            }
            set
            {
                _appPrefsAccess.SetGuid("employeeGuid", value);
            }
        }

        /// <summary>
        /// Read and written as a long through GetLong/SetLong rather than as an int; fallback 0.
        /// </summary>
        public long EmployeePermissions
        {
            get
            {
                return _appPrefsAccess.GetLong("employeePermissions", 0);
            }
            set
            {
                _appPrefsAccess.SetLong("employeePermissions", value);
            }
        }

        public Enums.Format EmployeeShow
        {
            get
            {
                return (Enums.Format)_appPrefsAccess.GetInt("employeeShow", (int)Enums.Format.Full_Name);
            }
            set
            {
                _appPrefsAccess.SetInt("employeeShow", (int)value);
            }
        }

        /// <summary>
        /// Int-backed SortOrder that falls back to Last_Name.
        /// </summary>
        public SortOrder EmployeeSortBy
        {
            get
            {
                return (SortOrder)_appPrefsAccess.GetInt("employeeSortBy", (int)SortOrder.Last_Name);
            }
            set
            {
                _appPrefsAccess.SetInt("employeeSortBy", (int)value);
            }
        }

        /// <summary>
        /// Falls back to an empty string, not null.
        /// </summary>
        public string InstallId
        {
            get
            {
                return _appPrefsAccess.GetString("installId", String.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("installId", value);
            }
        }

        /// <summary>
        /// Read-only flag; only a stored 1 reads as true.
        /// </summary>
        public bool IsElapsedTimeDisabled
        {
            get
            {
                return _appPrefsAccess.GetInt("disableElapsedTime", 0) == 1;
            }
        }

        /// <summary>
        /// Read-only flag; only a stored 1 reads as true.
        /// </summary>
        public bool IsJobClockReaderEnabled
        {
            get
            {
                return _appPrefsAccess.GetInt("enableJobClockReader", 0) == 1;
            }
        }

        /// <summary>
        /// Read-only flag; only a stored 1 reads as true.
        /// </summary>
        public bool IsSaasApp
        {
            get
            {
                return _appPrefsAccess.GetInt("isSaasApp", 0) == 1;
            }
        }

        /// <summary>
        /// Read-only int under "mobileLatestTimeRecordOffset", falling back to 60.
        /// </summary>
        public int LatestTimeRecordOffset
        {
            get
            {
                return _appPrefsAccess.GetInt("mobileLatestTimeRecordOffset", 60);
            }
        }

        /// <summary>
        /// Stored under "jobsiteShow" as an int Format, with Full_Name as the fallback.
        /// </summary>
        public Fabric.Services.Enums.Format LocationShow
        {
            get
            {
                return (Fabric.Services.Enums.Format)_appPrefsAccess.GetInt("jobsiteShow", (int)Fabric.Services.Enums.Format.Full_Name);
            }
            set
            {
                _appPrefsAccess.SetInt("jobsiteShow", (int)value);
            }
        }

        /// <summary>
        /// Plain int rather than an enum, unlike LocationShow; fallback 0.
        /// </summary>
        public int LocationSortBy
        {
            get
            {
                return _appPrefsAccess.GetInt("jobsiteSortBy", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("jobsiteSortBy", value);
            }
        }

        /// <summary>
        /// Int-backed LogLevelStatus that falls back to None.
        /// </summary>
        public LogLevelStatus LogLevel
        {
            get
            {
                return (LogLevelStatus)_appPrefsAccess.GetInt("logLevel", (int)LogLevelStatus.None);
            }
            set
            {
                _appPrefsAccess.SetInt("logLevel", (int)value);
            }
        }

        /// <summary>
        /// Falls back to DEFAULT_MAX_CONTIGUOUS_TIMEBLOCK (8) when nothing is stored.
        /// </summary>
        public int MaxContiguousTimeBlock
        {
            get
            {
                return _appPrefsAccess.GetInt("maxContiguousTimeBlock", DEFAULT_MAX_CONTIGUOUS_TIMEBLOCK);
            }
            set
            {
                _appPrefsAccess.SetInt("maxContiguousTimeBlock", value);
            }
        }

        /// <summary>
        /// Same key and null fallback as ApprovalSignature, so both names reach one stored value.
        /// </summary>
        public string MobileApprovalSignature
        {
            get
            {
                return _appPrefsAccess.GetString("approvalSignature", null);
            }
            set
            {
                _appPrefsAccess.SetString("approvalSignature", value);
            }
        }

        /// <summary>
        /// Same key as ApprovalMessageEn, but it passes an empty string as the fallback instead of
        /// null.
        /// </summary>
        public string MobileApprovalMessageEnglish
        {
            get
            {
                return _appPrefsAccess.GetString("approvalMessageEn", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("approvalMessageEn", value);
            }
        }

        /// <summary>
        /// Same key as ApprovalMessageEs, with an empty-string fallback.
        /// </summary>
        public string MobileApprovalMessageSpanish
        {
            get
            {
                return _appPrefsAccess.GetString("approvalMessageEs", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("approvalMessageEs", value);
            }
        }

        /// <summary>
        /// Same key as ApprovalMessageFr, with an empty-string fallback.
        /// </summary>
        public string MobileApprovalMessageFrench
        {
            get
            {
                return _appPrefsAccess.GetString("approvalMessageFr", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("approvalMessageFr", value);
            }
        }

        /// <summary>
        /// Falls back to DEFAULT_MAX_TIMESPAN (14) when nothing is stored.
        /// </summary>
        public int MaxTimeSpan
        {
            get
            {
                return _appPrefsAccess.GetInt("maxTimeSpan", DEFAULT_MAX_TIMESPAN);
            }
            set
            {
                _appPrefsAccess.SetInt("maxTimeSpan", value);
            }
        }

        /// <summary>
        /// Stored as the day's name: setting DayOfWeek.Monday writes "Monday". With nothing stored,
        /// the fallback "Sunday" parses to DayOfWeek.Sunday.
        /// </summary>
        public DayOfWeek StartDayOfWeek
        {
            get
            {
                // Enum.Parse here is case-sensitive. It throws ArgumentException for text that
                // names no day, such as "monday", and it also accepts numeric text, so "3" gives
                // Wednesday.
                return (DayOfWeek)Enum.Parse(typeof(DayOfWeek), _appPrefsAccess.GetString("startDayOfWeek", "Sunday"));
            }
            set
            {
                _appPrefsAccess.SetString("startDayOfWeek", value.ToString());
            }
        }

        /// <summary>
        /// Returned as raw text with no date parsing, so its format is whatever was stored.
        /// </summary>
        public string LastSyncDate
        {
            get
            {
                return _appPrefsAccess.GetString("lastSyncDate", null);
            }
        }

        /// <summary>
        /// Read-only string with a null fallback.
        /// </summary>
        public string SyncAttempt
        {
            get
            {
                return _appPrefsAccess.GetString("syncAttempt", null);
            }
        }

        /// <summary>
        /// Read-only int under "timeCardTimeOut", falling back to 30.
        /// </summary>
        public int TimeCardPolicyCheckTimeOut
        {
            get
            {
                return _appPrefsAccess.GetInt("timeCardTimeOut", 30);
            }
        }

        /// <summary>
        /// Falls back to a fixed host, while V3ApiCustomUrl falls back to an empty string.
        /// </summary>
        public string V3ApiUrl
        {
            get
            {
                return _appPrefsAccess.GetString("v3ApiUrl", "api.timetrack.example");
            }
            set
            {
                _appPrefsAccess.SetString("v3ApiUrl", value);
            }
        }

        public string V3ApiCustomUrl
        {
            get
            {
                return _appPrefsAccess.GetString("v3ApiCustomUrl", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("v3ApiCustomUrl", value);
            }
        }

        /// <summary>
        /// Falls back to a fixed host, while V4ApiCustomUrl falls back to an empty string.
        /// </summary>
        public string V4ApiUrl
        {
            get
            {
                return _appPrefsAccess.GetString("v4ApiUrl", "app.timetrack.example");
            }
            set
            {
                _appPrefsAccess.SetString("v4ApiUrl", value);
            }
        }

        public string V4ApiCustomUrl
        {
            get
            {
                return _appPrefsAccess.GetString("v4ApiCustomUrl", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("v4ApiCustomUrl", value);
            }
        }

        /// <summary>
        /// Host (without scheme) that replaces the AWS endpoints when set; empty keeps the region's.
        /// </summary>
        public string AwsApiUrl
        {
            get
            {
                return _appPrefsAccess.GetString("awsApiUrl", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("awsApiUrl", value);
            }
        }

        /// <summary>
        /// Host (without scheme) that replaces the Google Places address when set.
        /// </summary>
        public string GooglePlacesApiUrl
        {
            get
            {
                return _appPrefsAccess.GetString("googlePlacesApiUrl", string.Empty);
            }
            set
            {
                _appPrefsAccess.SetString("googlePlacesApiUrl", value);
            }
        }

        /// <summary>
        /// Read-only feature flag; it reads false unless the store holds exactly 1.
        /// </summary>
        public bool IsFeatureFlagTimeOffEnabled
        {
            get
            {
                return _appPrefsAccess.GetInt("featureFlagTimeOff", 0) == 1;
            }
        }

        /// <summary>
        /// Read-only feature flag; it reads false unless the store holds exactly 1.
        /// </summary>
        public bool IsFeatureFlagSchedulesEnabled
        {
            get
            {
                return _appPrefsAccess.GetInt("featureFlagSchedules", 0) == 1;
            }
        }

        /// <summary>
        /// Read-only string that falls back to a fixed help address when the key is empty.
        /// </summary>
        public string OnlineHelpUrl
        {
            get
            {
                return _appPrefsAccess.GetString("onlineHelpURL", "https://help.timetrack.example/hc/en-us/articles/360023428214?mobile_site=true");
            }
        }

        /// <summary>
        /// Read-only, with a null fallback.
        /// </summary>
        public string PrivacyPolicyUrl
        {
            get
            {
                return _appPrefsAccess.GetString("privacyPolicyURL", null);
            }
        }

        /// <summary>
        /// Write-only: there is no getter, so the value can be saved through this class but not
        /// read back through it.
        /// </summary>
        public string LastRefreshDate
        {
            set
            {
                _appPrefsAccess.SetString("lastRefreshDate", value);
            }
        }

        /// <summary>
        /// Kept as an int rather than a bool, so values other than 0 and 1 pass through unchanged.
        /// </summary>
        public int EnableBlazorScreens
        {
            get
            {
                return _appPrefsAccess.GetInt("enableBlazorScreens", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("enableBlazorScreens", value);
            }
        }

        /// <summary>
        /// Read-only string with a null fallback.
        /// </summary>
        public string RefreshPruneCriteria
        {
            get
            {
                return _appPrefsAccess.GetString("refreshPruneCriteria", null);

            }
        }

        /// <summary>
        /// Read-only string with a null fallback.
        /// </summary>
        public string JobsiteFilterPrefix
        {
            get
            {
                return _appPrefsAccess.GetString("jobsiteFilterPrefix", null);
            }
        }

        /// <summary>
        /// Stored with the usual 1/0 flag encoding and falls back to false.
        /// </summary>
        public bool RequireLocationServices
        {
            get
            {
                return _appPrefsAccess.GetInt("requireLocationServices", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("requireLocationServices", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Reads false until true has been written, because the fallback is 0.
        /// </summary>
        public bool DidPromptForPermissionLocationBackground
        {
            get
            {
                return _appPrefsAccess.GetInt("didPromptForPermissionLocationBackground", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("didPromptForPermissionLocationBackground", value == true ? 1 : 0);
            }
        }
        /// <summary>
        /// Same 1/0 pattern as the background prompt flag, under its own key.
        /// </summary>
        public bool DidPromptForPermissionLocationBasic
        {
            get
            {
                return _appPrefsAccess.GetInt("didPromptForPermissionLocationBasic", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("didPromptForPermissionLocationBasic", value == true ? 1 : 0);
            }
        }
        /// <summary>
        /// Same 1/0 pattern as the other prompt flags, under its own key.
        /// </summary>
        public bool DidPromptForPermissionAlarm
        {
            get
            {
                return _appPrefsAccess.GetInt("didPromptForPermissionAlarm", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("didPromptForPermissionAlarm", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Stored with the 1/0 flag encoding; reads false when nothing is stored.
        /// </summary>
        public bool ShowCrewConfirmation
        {
            get
            {
                return _appPrefsAccess.GetInt("showCrewConfirmation", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("showCrewConfirmation", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Stored with the 1/0 flag encoding; reads false when nothing is stored.
        /// </summary>
        public bool AskOutJobsite
        {
            get
            {
                return _appPrefsAccess.GetInt("askOutJobsite", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("askOutJobsite", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Stored with the 1/0 flag encoding; reads false when nothing is stored.
        /// </summary>
        public bool RequireFix
        {
            get
            {
                return _appPrefsAccess.GetInt("requireFix", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("requireFix", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Stored with the 1/0 flag encoding; reads false when nothing is stored.
        /// </summary>
        public bool SendAfterClockIn
        {
            get
            {
                return _appPrefsAccess.GetInt("sendAfterClockIn", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("sendAfterClockIn", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Stored with the 1/0 flag encoding; reads false when nothing is stored.
        /// </summary>
        public bool AutoLogout
        {
            get
            {
                return _appPrefsAccess.GetInt("autoLogout", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("autoLogout", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// An int under its own key, separate from the bool AllowClockEventComment; fallback 0.
        /// </summary>
        public int AllowClockEventCommentPrompt
        {
            get
            {
                return _appPrefsAccess.GetInt("allowClockEventCommentPrompt", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("allowClockEventCommentPrompt", value);
            }
        }

        /// <summary>
        /// Falls back to 1, so with nothing stored this reads true. The only other flag here that
        /// does so is AllowGroupClockEventComment.
        /// </summary>
        public bool AllowClockEventComment
        {
            get
            {
                return _appPrefsAccess.GetInt("allowClockEventComment", 1) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("allowClockEventComment", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Raw int with fallback 0, kept apart from the bool AllowGroupClockEventComment.
        /// </summary>
        public int AllowGroupClockEventCommentPrompt
        {
            get
            {
                return _appPrefsAccess.GetInt("allowGroupClockEventCommentPrompt", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("allowGroupClockEventCommentPrompt", value);
            }
        }

        /// <summary>
        /// Falls back to 1, so with nothing stored this reads true, just like
        /// AllowClockEventComment.
        /// </summary>
        public bool AllowGroupClockEventComment
        {
            get
            {
                return _appPrefsAccess.GetInt("allowGroupClockEventComment", 1) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("allowGroupClockEventComment", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Stored with the 1/0 flag encoding; reads false when nothing is stored.
        /// </summary>
        public bool ShowEmployeeConfirmation
        {
            get
            {
                return _appPrefsAccess.GetInt("showEmployeeConfirmation", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("showEmployeeConfirmation", value == true ? 1 : 0);
            }
        }

        /// <summary>
        /// Raw int with fallback 0, not mapped to Format as the other Show properties are.
        /// </summary>
        public int EquipmentShow
        {
            get
            {
                return _appPrefsAccess.GetInt("equipmentShow", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("equipmentShow", value);
            }
        }

        /// <summary>
        /// Raw int with fallback 0.
        /// </summary>
        public int EquipmentSortBy
        {
            get
            {
                return _appPrefsAccess.GetInt("equipmentSortBy", 0);
            }
            set
            {
                _appPrefsAccess.SetInt("equipmentSortBy", value);
            }
        }

        /// <summary>
        /// Stored with the 1/0 flag encoding; reads false when nothing is stored.
        /// </summary>
        public bool UseEquipment
        {
            get
            {
                return _appPrefsAccess.GetInt("useEquipment", 0) == 1;
            }
            set
            {
                _appPrefsAccess.SetInt("useEquipment", value == true ? 1 : 0);
            }
        }
    }
}
