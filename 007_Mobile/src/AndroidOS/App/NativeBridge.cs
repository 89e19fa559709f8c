/*
 * Implements the calls that the Java host makes into .NET, most of them as one-line forwards.
 * Fragment calls cast the given fragment to the interface it is expected to implement. Build and
 * sync calls go to SyncHelpers or to the two updaters, and localization goes to a lazily created
 * LocalizationService. The rest resolve a service from Ioc.Container when called. Service work
 * with nothing to return is started and left running through Forget, while the two Pull methods
 * block until their results arrive, and ToJava copies each state into the Java EmployeeState class
 * through JNI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Com.Mitato.Mobile.Dotnet;
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.CostCode;
using Fabric.Services.Data.Company;
using Fabric.Services.Data.Employee;
using Fabric.Services.Data.Equipment;
using Fabric.Services.Data.Location;
using Java.Interop;
using Mobile.AndroidOS.App.Views;
using Mobile.AndroidOS.Services;
using Mobile.AndroidOS.Views;
using Mobile.Sync;
using EmployeeState = Com.Mitato.Mobile.Dotnet.EmployeeState;
using LocalizationService = Mobile.Services.LocalizationService;
using MealBreakNotificationInfo = Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo;

namespace Mobile.AndroidOS.App
{
    /// <summary>
    /// What the Java host calls in .NET: screens by name, the fragments' own calls, localization,
    /// the JobClock and keytab sync, meal-break reminders, push tokens, employee state, SiteHub
    /// events, analytics and logs. Work that goes to the cloud runs on without being awaited.
    /// </summary>
    [Register("mobile.androidos.app.NativeBridge")]
    public class NativeBridge : Java.Lang.Object, INativeBridge
    {
        /// <summary>
        /// JNI access to the Java EmployeeState class, which ToJava uses to set its string fields
        /// by name.
        /// </summary>
        static readonly JniPeerMembers EmployeeStateMembers = new XAPeerMembers("com/mitato/mobile/dotnet/EmployeeState", typeof(EmployeeState));

        LocalizationService _localizationService;
        /// <summary>
        /// This is null until InitJobClocksUpdater runs; the Add and Commit calls need it set
        /// first.
        /// </summary>
        JobClocksUpdater _jobClocksUpdater;
        /// <summary>
        /// The keytab updater follows the same Init, Add and Commit order.
        /// </summary>
        KeytabSetUpdater _keytabSetUpdater;

        /// <summary>
        /// The service is resolved from the container on each call, so the bridge holds no service
        /// instance.
        /// </summary>
        static T Service<T>() => Ioc.Container.GetService<T>();

        /// <summary>
        /// The service is created on first use and kept until RecreateLocalization replaces it.
        /// </summary>
        LocalizationService Localization => _localizationService ??= new LocalizationService();

        #region Build and sync state

        public string BuildType => BuildConfig.BuildType;

        public bool HasJobClockLE => SyncHelpers.HasJobClockLE();

        public bool HasUnsentSessions => SyncHelpers.HasUnsentSessions();

        public string LibraryVersion => SyncHelpers.GetLibraryVersion();

        public string GetUnsentSessionXml(string deviceNickname, string appVersion, string collectorType) => SyncHelpers.GetUnsentSessionXml(deviceNickname, appVersion, collectorType);

        public void RemoveSyncedSessions() => SyncHelpers.RemoveSyncedSessions();

        public void SetSessionsSent() => SyncHelpers.SetSessionsSent();

        /// <summary>
        /// Each Init starts a new updater, so the Adds and the Commit that follow go to the new
        /// one.
        /// </summary>
        public void InitJobClocksUpdater() => _jobClocksUpdater = new JobClocksUpdater();

        public void JobClocksUpdaterAdd(string jobClockSerial, string issued, string locationId, string locationName) => _jobClocksUpdater.Add(jobClockSerial, issued, locationId, locationName);

        public void JobClocksUpdaterCommit() => _jobClocksUpdater.Commit();

        public void InitKeytabSetUpdater() => _keytabSetUpdater = new KeytabSetUpdater();

        public void KeytabSetUpdaterAdd(string keytabSerial, string issued, string employeeId, string employeeName) => _keytabSetUpdater.Add(keytabSerial, issued, employeeId, employeeName);

        public void KeytabSetUpdaterCommit() => _keytabSetUpdater.Commit();

        #endregion

        #region Screens

        /// <summary>
        /// NativeViewFactory makes the fragment for the given fully qualified class name.
        /// </summary>
        public Fragment CreateScreen(string nativeFQCN, Fragment owner) => NativeViewFactory.CreateScreen(nativeFQCN, owner);

        /// <summary>
        /// These casts throw InvalidCastException when the fragment does not implement the expected
        /// interface.
        /// </summary>
        public string ViewModelGetId(Fragment fragment) => ((IBaseFragment)fragment).ViewModelId();

        public void ViewModelBackPressed(Fragment fragment) => ((IHostedFragment)fragment).BackPressed();

        public void InvokeViewModelScreenDismissed(Fragment fragment, string screen, string extras) => ((IBaseFragment)fragment).ScreenDismissed(screen, extras);

        /// <summary>
        /// The clock state and location id arrive as strings and the touch date as a Java date; the
        /// fragment receives them unchanged.
        /// </summary>
        public void TimeClockFragmentSetClockedInState(Fragment fragment, string clockState, Java.Util.Date touchDate, string locationDescription, string costCodeDescription, string locationId)
            => ((ITimeClockFragment)fragment).SetClockedInState(clockState, touchDate, locationDescription, costCodeDescription, locationId);

        public void TimeClockFragmentSetClockedInStateForOthers(Fragment fragment, int employeeCount, int locationCount, int costCodeCount)
            => ((ITimeClockFragment)fragment).SetClockedInStateForOthers(employeeCount, locationCount, costCodeCount);

        public void TimeClockFragmentSetMealBreakInfo(Fragment fragment, MealBreakInfo info) => ((ITimeClockFragment)fragment).SetMealBreakInfo(info);

        public void TimeClockFragmentSetSyncState(Fragment fragment, bool isSyncNeeded, Java.Util.Date lastSyncDate) => ((ITimeClockFragment)fragment).SetSyncState(isSyncNeeded, lastSyncDate);

        /// <summary>
        /// Unlike the time clock variant, this call also carries a meal break count.
        /// </summary>
        public void ClockForFragmentSetClockedInStateForOthers(Fragment fragment, int employeeCount, int locationCount, int costCodeCount, int mealBreakCount)
            => ((IClockForFragment)fragment).SetClockedInStateForOthers(employeeCount, locationCount, costCodeCount, mealBreakCount);

        public void ClockForFragmentSetSyncState(Fragment fragment, Java.Util.Date lastSyncDate) => ((IClockForFragment)fragment).SetSyncState(lastSyncDate);

        public string IdentityFragmentGetJobClockSerial(Fragment fragment) => ((IIdentifyFragment)fragment).GetJobClockSerial();

        public void IdentityFragmentSetIdentityMessage(Fragment fragment, string message) => ((IIdentifyFragment)fragment).SetIdentifyMessage(message);

        public void IdentityFragmentSetIsAssignVisible(Fragment fragment, bool isVisible) => ((IIdentifyFragment)fragment).SetIsAssignVisible(isVisible);

        public void MoveFragmentSetConfirmMessage(Fragment fragment, string message) => ((IMoveFragment)fragment).SetConfirmMessage(message);

        public void SignInFragmentShowError(Fragment fragment) => ((ISignInFragment)fragment).ShowError();

        /// <summary>Opens the Blazor component in a BlazorHostActivity started from the given activity.</summary>
        public void PresentBlazorComponent(string componentName, FragmentActivity activity)
        {
            // The component name reaches BlazorHostActivity in the intent under its
            // ComponentNameKey extra.
            var intent = new Intent(activity, typeof(BlazorHostActivity));
            intent.PutExtra(BlazorHostActivity.ComponentNameKey, componentName);
            activity.StartActivity(intent);
        }

        #endregion

        #region Localization

        /// <summary>
        /// The three Localize overloads take up to two string values for the format placeholders.
        /// </summary>
        public string Localize(string s) => Localization.Localize(s);

        public string Localize(string s, string value0) => Localization.Localize(s, value0);

        public string Localize(string s, string value0, string value1) => Localization.Localize(s, value0, value1);

        /// <summary>
        /// The date arguments are strings from the host, and the localization service both parses
        /// and formats them.
        /// </summary>
        public string DurationSinceTime(string dateTime) => Localization.DurationSinceTime(dateTime);

        public string FriendlyDate(string date) => Localization.FriendlyDate(date);

        public string PreciseTimeWithDate(string dateTime) => Localization.PreciseTimeWithDate(dateTime);

        /// <summary>The language setting changed: the next call localizes with a fresh service.</summary>
        public void RecreateLocalization() => _localizationService = new LocalizationService();

        #endregion

        #region Meal breaks and push tokens

        /// <summary>
        /// Each of the three meal-break calls converts the host's info with ToPunchHistory before
        /// handing it to the notifier.
        /// </summary>
        public void MealBreakNotifierHandleUserLogIn(MealBreakNotificationInfo info) => Service<IMealBreakNotifierService>().HandleUserLogIn(ToPunchHistory(info));

        public void MealBreakNotifierHandleUserLogOut(MealBreakNotificationInfo info) => Service<IMealBreakNotifierService>().HandleUserLogOut(ToPunchHistory(info));

        public void MealBreakNotifierHandleUserClockEvent(MealBreakNotificationInfo info) => Service<IMealBreakNotifierService>().HandleUserClockEvent(ToPunchHistory(info));

        /// <summary>The host's event history is the punch history the notifier reads.</summary>
        static Fabric.Services.MealBreakNotificationInfo ToPunchHistory(MealBreakNotificationInfo info) => new Fabric.Services.MealBreakNotificationInfo
        {
            PunchHistory = info.EventHistory,
            MealBreakTimeWorkedMinimum = info.MealBreakTimeWorkedMinimum,
            NotifyBeforeBreak = info.NotifyBeforeBreak,
            NotifyBeforeBreakEnd = info.NotifyBeforeBreakEnd,
            NotifyBeforeBreakEndTime = info.NotifyBeforeBreakEndTime,
            NotifyBeforeBreakTime = info.NotifyBeforeBreakTime,
            MealBreakDuration = info.MealBreakDuration,
        };

        /// <summary>
        /// Forget returns at once, so the caller does not learn whether the call succeeded.
        /// </summary>
        public void PushTokenServiceHandleUserLogIn() => Service<IPushTokenService>().HandleUserLogIn().Forget();

        public void PushTokenServiceHandleUserLogOut() => Service<IPushTokenService>().HandleUserLogOut().Forget();

        #endregion

        #region Employee state and SiteHub

        /// <summary>
        /// The Bundle is flattened into a key-to-string dictionary, and the service call then runs
        /// on without being awaited.
        /// </summary>
        public void PutEmployeeState(Bundle state) => Service<IEmployeeStateService>().PutEmployeeOnSite(ToItems(state)).Forget();

        /// <summary>
        /// Every bundle of the batch is flattened the same way, and the whole batch is sent in one
        /// call.
        /// </summary>
        public void PutEmployeeStateBatch(IList<Bundle> states) => Service<IEmployeeStateService>().PutEmployeesOnSite(states.Select(ToItems).ToList()).Forget();

        public EmployeeState PullEmployeeState(string employeeGuid)
        {
            // The service call runs on the thread pool while this thread blocks on Result; a bad
            // guid or a service failure reaches the host as an AggregateException.
            var state = Task.Run(() => Service<IEmployeeStateService>().GetEmployeeState(Guid.Parse(employeeGuid))).Result;
            // A missing state comes back to Java as null.
            return state == null ? null : ToJava(state);
        }

        public IList<EmployeeState> PullEmployeesState()
        {
            var states = Task.Run(() => Service<IEmployeeStateService>().GetEmployeesState()).Result;
            // A null list stays null; otherwise each state is converted with ToJava.
            return states?.Select(ToJava).ToList();
        }

        public void PutSiteHub(Bundle siteHubEvent) => Service<ISiteHubFeedService>().PutEvent(ToItems(siteHubEvent)).Forget();

        public void PutSiteHubBatch(IList<Bundle> siteHubEvents) => Service<ISiteHubFeedService>().PutEvents(siteHubEvents.Select(ToItems).ToList()).Forget();

        /// <summary>
        /// Each key of the bundle is read with GetString and stored under the same name.
        /// </summary>
        static Dictionary<string, string> ToItems(Bundle bundle) => bundle.KeySet().ToDictionary(key => key, key => bundle.GetString(key));

        /// <summary>The Java EmployeeState carries the same string fields as the service's state.</summary>
        static EmployeeState ToJava(Fabric.Services.EmployeeState state)
        {
            // A fresh Java object is created and filled field by field.
            var java = new EmployeeState();
            void Set(string field, string value)
            {
                // Each value becomes a new Java string, and its local reference is deleted once
                // the field holds it, so repeated calls do not pile up local references.
                var native = JNIEnv.NewString(value);
                try
                {
                    // The field is found by its name plus the Java String type signature.
                    EmployeeStateMembers.InstanceFields.SetValue(field + ".Ljava/lang/String;", java, new JniObjectReference(native));
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native);
                }
            }
            // Because nameof supplies the field names, the Java class needs fields with exactly
            // the names of these C# properties.
            Set(nameof(state.EmployeeGuid), state.EmployeeGuid);
            Set(nameof(state.CostCodeGuid), state.CostCodeGuid);
            Set(nameof(state.LocationGuid), state.LocationGuid);
            Set(nameof(state.State), state.State);
            Set(nameof(state.DateTime), state.DateTime);
            Set(nameof(state.Latitude), state.Latitude);
            Set(nameof(state.Longitude), state.Longitude);
            return java;
        }

        #endregion

        #region Analytics and logs

        /// <summary>
        /// The host's feature, property and value go straight to the analytics service.
        /// </summary>
        public void TrackEvent(string feature, string property, string value) => Service<IAnalyticsService>().Custom(feature, property, value);

        /// <summary>
        /// The traces are sent without being awaited.
        /// </summary>
        public void SendTraces() => Service<IAnalyticsService>().SendTraces().Forget();

        /// <summary>Nothing in the library has a debug level to set, so the request is only logged.</summary>
        public void SetDebugLevel(bool isDebug) => LogHost.Default.Info($"NBRG:SetDebugLevel:{isDebug}");

        #endregion

        #region Entities the host created

        /// <summary>The company name is read from the cloud and kept in the settings.</summary>
        public void UpdateCompanyName() => UpdateCompanyNameAsync().Forget();

        static async Task UpdateCompanyNameAsync()
        {
            var name = await Service<ICompanyRemoteDataProvider>().GetCompanyName();
            // A null name leaves the stored company name as it was.
            if (name != null)
                Service<IAppPrefsService>().CompanyName = name;
        }

        /// <summary>
        /// NativeDataService.ToCostCodeDetail converts the cost code, which is then created in the
        /// cloud without being awaited.
        /// </summary>
        public void PushCreatedCostCode(CostCodeDetailsInfo costCode) => Service<ICostCodeRemoteDataProvider>().Create(NativeDataService.ToCostCodeDetail(costCode)).Forget();

        /// <summary>
        /// Guid.Parse runs while the detail is built, before Create starts, so a malformed id
        /// throws straight to the host.
        /// </summary>
        public void PushCreatedEmployee(EmployeeDetailsInfo employee) => Service<IEmployeeRemoteDataProvider>().Create(new EmployeeDetail
        {
            Id = Guid.Parse(employee.Id),
            FirstName = employee.FirstName,
            MiddleName = employee.MiddleName,
            LastName = employee.LastName,
            Suffix = employee.Suffix,
            EmployeeNumber = employee.Number,
            Pin = employee.Pin,
            Email = employee.Email,
            HomePhone = employee.HomePhone,
            MobilePhone = employee.MobilePhone,
            Address1 = employee.Address1,
            Address2 = employee.Address2,
            City = employee.City,
            State = employee.State,
            Zip = employee.Zip,
            HireDate = employee.HireDate,
            BirthDate = employee.BirthDate,
            IsActive = employee.IsActive,
            Notes = employee.Notes,
            LanguageId = employee.LanguageId,
            PhotoData = employee.PhotoData,
            Comments = employee.Comments,
        }).Forget();

        /// <summary>
        /// Here too Guid.Parse runs before Create, so a malformed id throws to the host rather than
        /// inside the unawaited task.
        /// </summary>
        public void PushCreatedEquipment(EquipmentDetailsInfo equipment) => Service<IEquipmentRemoteDataProvider>().Create(new Equipment
        {
            Id = Guid.Parse(equipment.Id),
            IsActive = equipment.IsActive,
            Name = equipment.Name,
            Description = equipment.Name,
            Number = equipment.Number,
            LocationId = equipment.LocationId,
        }).Forget();

        /// <summary>
        /// NativeDataService.ToLocationDetail converts the location, which is then created in the
        /// cloud without being awaited.
        /// </summary>
        public void PushCreatedLocation(LocationDetailsInfo location) => Service<ILocationRemoteDataProvider>().Create(NativeDataService.ToLocationDetail(location)).Forget();

        #endregion
    }
}
