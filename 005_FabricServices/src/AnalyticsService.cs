/*
 * Records app usage as events in both App Center Analytics and Application Insights, and can copy
 * the log into Application Insights as trace lines. Every public tracking method fixes or accepts
 * a Value and ends in the private string Track, mostly through the enum Track overload, which
 * turns Feature, Property and Value into text with StringValueOf. The string Track writes a debug
 * line and posts the App Center event. It then refreshes the user, account and cloud fields of the
 * TelemetryClient context from app preferences and posts the same event to Application Insights.
 * The constructor fills the version, device and session fields once. The nested enums hold the
 * event vocabulary, and many members are aliases that share another member's number.
 */
namespace Fabric.Services;
using Fabric.Base;
using Microsoft.AppCenter.Analytics;
using Microsoft.ApplicationInsights;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
///     A service that exposes functionality for handling the App Center <see cref="Analytics"/> 
///     client. It provides a simple wrapper around App Center's analytics operations.
/// </summary>
public class AnalyticsService : IAnalyticsService
{
    /// <summary>
    /// Read again on every Track call, not just in the constructor, so the user, account,
    /// environment and install values sent to Application Insights follow preference changes made
    /// after this service was built.
    /// </summary>
    private readonly IAppPrefsService _appPrefsService;
    /// <summary>
    /// Only SendTraces uses this, to fetch the whole log as one string.
    /// </summary>
    private readonly ILogService _logService;
    /// <summary>
    /// Its Context is written by both the constructor and Track, so anything else holding this same
    /// client instance sends with those values too.
    /// </summary>
    private readonly TelemetryClient _client;

    /// <summary>
    /// Copies app version, device model and platform into the client context, plus user and
    /// environment from preferences as they stand now. Track rewrites the preference-based fields
    /// later, but version, device and session keep the values set here.
    /// </summary>
    public AnalyticsService(IDeviceInfoService deviceInfoService, IAppPrefsService appPrefsService, ILogService logService, TelemetryClient client)
    {
        _appPrefsService = appPrefsService;
        _logService = logService;
        _client = client;
        _client.Context.Component.Version = deviceInfoService.AppVersion.ToString();
        // EnvironmentId 0 selects the first role name; any other value, negative ones included,
        // selects the second. Track repeats this test so a later environment switch is picked up.
        _client.Context.Cloud.RoleName = _appPrefsService.EnvironmentId == 0 ? "solvofen-prod-mobile" : "solvofen-qa-mobile";
        _client.Context.Device.Model = deviceInfoService.Model;
        _client.Context.Device.OperatingSystem = deviceInfoService.Platform.ToString();
        // Whatever the preferences hold is sent as its ToString text; nothing here checks for an
        // unset value.
        _client.Context.User.AccountId = appPrefsService.CloudServiceCompanyId.ToString();
        _client.Context.User.Id = _appPrefsService.EmployeeGuid.ToString();
        // A fresh GUID per service instance, so every event from this instance shares one session
        // ID and a second instance starts a new session.
        _client.Context.Session.Id = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Sends each line of the current log to Application Insights as its own trace, in log order;
    /// nothing goes to App Center.
    /// </summary>
    public async Task SendTraces()
    {
        var logs = await _logService.GetLogContents();
        // Splits on '\n' only, so a '\r' from CRLF line endings stays on each entry, and a log
        // ending in a newline yields a final empty entry that is still sent. An empty log becomes
        // one empty trace, since Split returns a single empty element.
        foreach(var entry in logs.Split('\n'))
        {
            _client.TrackTrace(entry);
        }
    }


    /// <summary>
    /// Core sender behind every public method, and each event carries exactly one property pair.
    /// For example, Tap(Feature.SignIn, Property.GoButton) arrives here as the StringValueOf texts
    /// of those two members and of Value.Tap. It goes out as an event named with the feature text,
    /// holding the single entry property text → value text.
    /// </summary>
    private void Track(string feature, string property, string value)
    {
        // Joins the three strings with slashes after the ANSR:Track: prefix, so each tracked event
        // can be followed in the local debug log.
        LogHost.Default.Debug($"ANSR:Track:{feature}/{property}/{value}");
        // App Center gets the event before the context refresh below; that refresh affects only
        // the Application Insights client.
        Analytics.TrackEvent(feature, new Dictionary<string, string>
        {
            {property, value}
        });
        // Re-reads identity and environment for each event, so an event sent after sign-in or an
        // environment change carries the new values instead of those captured in the constructor.
        _client.Context.User.Id = _appPrefsService.EmployeeGuid.ToString();
        _client.Context.User.AccountId = _appPrefsService.CloudServiceCompanyId.ToString();
        _client.Context.Cloud.RoleName = _appPrefsService.EnvironmentId == 0 ? "solvofen-prod-mobile" : "solvofen-qa-mobile";
        // This class sets RoleInstance only here, so traces sent by SendTraces before the first
        // Track call go out without a value from this class.
        _client.Context.Cloud.RoleInstance = _appPrefsService.InstallId;
        // Same event name and single property pair as the App Center event, now sent with the
        // refreshed context.
        _client.TrackEvent(feature, new Dictionary<string, string>{{property, value}});  
    }

    /// <summary>
    /// Converts the three enum members with StringValueOf and passes the texts on. An alias is the
    /// same number as its original, so StringValueOf receives identical input for both names.
    /// </summary>
    private void Track(Feature feature, Property property, Value value)
    {
        Track(feature.StringValueOf(), property.StringValueOf(), value.StringValueOf());
    }

    /// <summary>
    /// Records one screen view: property Screen with value Shown for the given feature.
    /// </summary>
    public void Show(Feature feature)
    {
        Track(feature, Property.Screen, Value.Shown);
    }

    /// <summary>
    /// Always sends the Shown event first. When the device is offline it also sends a second event
    /// for the same feature with Screen → Offline, so an offline view produces two events.
    /// </summary>
    public void Show(Feature feature, bool hasInternetConnection)
    {
        Track(feature, Property.Screen, Value.Shown);
        if (!hasInternetConnection)
        {
            // Goes through the public enum Custom, which reaches the string Track directly.
            Custom(feature, Property.Screen, Value.Offline);
        }
    }

    /// <summary>
    /// Value is fixed to Tap; the caller picks the feature and the control that was tapped.
    /// </summary>
    public void Tap(Feature feature, Property property)
    {
        Track(feature, property, Value.Tap);
    }
    
    /// <summary>
    /// Same as Tap, but the value is fixed to Select.
    /// </summary>
    public void Select(Feature feature, Property property)
    {
        Track(feature, property, Value.Select);
    }

    /// <summary>
    /// Fixed to Success; a matching Failure uses the same feature and property so the two outcomes
    /// can be compared.
    /// </summary>
    public void Success(Feature feature, Property property)
    {
        Track(feature, property, Value.Success);
    }

    /// <summary>
    /// Fixed to Failure, the counterpart of Success for the same feature and property.
    /// </summary>
    public void Failure(Feature feature, Property property)
    {
        Track(feature, property, Value.Failure);
    }

    /// <summary>
    /// Fixed to Complete.
    /// </summary>
    public void Complete(Feature feature, Property property)
    {
        Track(feature, property, Value.Complete);
    }
    
    /// <summary>
    /// Fixed to Changed.
    /// </summary>
    public void Changed(Feature feature, Property property)
    {
        Track(feature, property, Value.Changed);
    }
    
    /// <summary>
    /// Fixed to Value.Update, which is unrelated to Property.UpdateButton despite the similar name.
    /// </summary>
    public void Update(Feature feature, Property property)
    {
        Track(feature, property, Value.Update);
    }

    /// <summary>
    /// For events whose Value has no dedicated method above, such as a count bucket like
    /// Value.ZeroToTen. It converts the enums itself instead of calling the private enum Track,
    /// with the same result.
    /// </summary>
    public void Custom(Feature feature, Property property, Value value)
    {
        Track(feature.StringValueOf(), property.StringValueOf(), value.StringValueOf());
    }

    /// <summary>
    /// Bypasses the enums entirely; any strings given are sent unchanged, including ones that
    /// appear in none of Feature, Property or Value.
    /// </summary>
    public void Custom(string feature, string property, string value)
    {
        Track(feature, property, value);
    }

    /// <summary>
    /// Event names. A member with no explicit number takes the previous member's number plus one,
    /// starting at 0, so App is 0, ApprovalSummary 1 and ApprovalDetail 2. New plain members belong
    /// before the first alias: placed after ApprovalDetailPage = ApprovalDetail (2), a plain member
    /// would become 3, the same value as ApprovalSignature.
    /// </summary>
    public enum Feature
    {
        [Description("App")]
        App,
        [Description("Approval Summary Screen")]
        ApprovalSummary,
        [Description("Approval Detail Screen")]
        ApprovalDetail,
        [Description("Approval Signature Screen")]
        ApprovalSignature,
        [Description("Clock For Screen")]
        ClockFor,
        [Description("Clock For Status Screen")]
        ClockForStatus,
        [Description("Cloud Settings Screen")]
        CloudSettings,
        [Description("Collect Screen")]
        Collect,
        [Description("Collection Detail Screen")]
        CollectionDetail,
        [Description("Collection List Screen")]
        CollectionList,
        [Description("Identify Screen")]
        Identify,
        [Description("Move Screen")]
        Move,
		[Description("Notification Settings Screen")]
        NotificationSettings,
        [Description("Recollect Screen")]
        Recollect,
        [Description("Schedule Screen")]
        Schedule,
        [Description("Scheduler (new) Screen")]
        Schedules,
        [Description("Scheduler (new) Detail Screen")]
        SchedulesDetail,
        [Description("Scheduler (new) Attachments Screen")]
        SchedulesAttachments,
        [Description("Shift Details Screen")]
        ShiftDetails,
        [Description("Sign In Screen")]
        SignIn,
		[Description("SiteHub Screen")]
        SiteHub,
        [Description("SiteHub Feed Card")]
        SiteHubFeed,
        [Description("SiteHub Location List Screen")]
        SiteHubLocationList,
        [Description("SiteHub Map Card")]
        SiteHubMap,
        [Description("SiteHub Nearby Card")]
        SiteHubNearby,
		[Description("SiteHub Onsite Card")]
        SiteHubOnsite,
        [Description("SiteHub Schedules Card")]
        SiteHubSchedules,
        [Description("Time Card Screen")]
        TimeCard,
        [Description("Timesheet Screen")]
        Timesheet,
        [Description("Time Clock Screen")]
        TimeClock,
        [Description("Time Off Add Request Screen")]
        TimeOffAddRequest,
        [Description("Time Off All Requests Screen")]
        TimeOffAllRequests,
        [Description("Time Off Approvals Screen")]
        TimeOffApprovals,
        [Description("Time Off My Requests Screen")]
        TimeOffMyRequests,
        [Description("Time Off View Request Screen")]
        TimeOffViewRequest,
        // Names the view models (006) use: a new event key, or a second name for the same key.
        [Description("Clock")]
        CLOCK,
        [Description("Meal Break")]
        MEALBREAK,
        // Names the Blazor pages (002) use: a new event key.
        [Description("Location Form")]
        FormLocation,
        [Description("Location Picker Screen")]
        LocationPicker,
        [Description("Punch Delete")]
        PunchDelete,
        [Description("Punch Delete Punch")]
        PunchDeletePunch,
        [Description("Time Off Screen")]
        TimeOff,
        [Description("Time Off Approve Request Button")]
        TimeOffApproveRequestButtonTap,
        /// <summary>
        /// Last Feature member numbered implicitly; every member below is an alias of an earlier
        /// one.
        /// </summary>
        [Description("Time Off Plan")]
        TimeOffPlan,
        /// <summary>
        /// At run time an alias is its original: Feature.ApprovalDetailPage ==
        /// Feature.ApprovalDetail, and switch cases or dictionary keys cannot tell them apart. Its
        /// Description repeats the original's text, so the attribute is the same whichever of the
        /// two a lookup by value lands on.
        /// </summary>
        [Description("Approval Detail Screen")]
        ApprovalDetailPage = ApprovalDetail,
        [Description("Approval Signature Screen")]
        ApprovalSignaturePage = ApprovalSignature,
        [Description("Approval Summary Screen")]
        Approvals = ApprovalSummary,
        [Description("Collect Screen")]
        JobClockCollect = Collect,
        [Description("Collection Detail Screen")]
        JobClockCollectionDetail = CollectionDetail,
        [Description("Collection List Screen")]
        JobClockCollectionList = CollectionList,
        [Description("Identify Screen")]
        JobClockIdentify = Identify,
        /// <summary>
        /// LoginView is SignIn, so both names carry the Sign In Screen description.
        /// </summary>
        [Description("Sign In Screen")]
        LoginView = SignIn,
        [Description("Shift Details Screen")]
        ScheduleDetails = ShiftDetails,
        // Second names the Blazor pages (002) use for the same key.
        [Description("Approval Detail Screen")]
        ApprovalPerEmployeePage = ApprovalDetail,
        [Description("Approval Summary Screen")]
        ApprovalsOverview = ApprovalSummary,
        [Description("Notification Settings Screen")]
        NotificationsSettings = NotificationSettings,
        [Description("Scheduler (new) Attachments Screen")]
        ScheduleAttachment = SchedulesAttachments,
        [Description("SiteHub Location List Screen")]
        SitehubList = SiteHubLocationList,
        /// <summary>
        /// TimeoffShifts is the Schedules value, not a separate time-off screen, and carries the
        /// Scheduler (new) Screen description.
        /// </summary>
        [Description("Scheduler (new) Screen")]
        TimeoffShifts = Schedules,
        [Description("Scheduler (new) Detail Screen")]
        TimeoffShiftsDetail = SchedulesDetail,
        /// <summary>
        /// Feature.Timesheets is Feature.Timesheet; Value.Timesheets is an unrelated member of
        /// another enum.
        /// </summary>
        [Description("Timesheet Screen")]
        Timesheets = Timesheet,
        // Second name the Android screens (007) use.
        [Description("Approval Detail Screen")]
        Approval = ApprovalDetail,
    }

    /// <summary>
    /// Control or aspect within a feature, used as the single property key of an event. The
    /// numbering rule from Feature applies here too: new plain members go before the first alias.
    /// </summary>
    public enum Property
    {
        [Description("Add Time Button")]
        AddTimeButton,
        [Description("Add Request Button")]
        AddRequestButton,
        [Description("Address")]
        Address,
        [Description("API Call")]
        APICall,
        [Description("Approve Button")]
        ApproveButton,
        [Description("Approve Button by Supervisor")]
        ApproveButtonSupervisor,
        [Description("Assign Button")]
        AssignButton,
        [Description("Assignment")]
        Assignment,
        [Description("Cancel Button")]
        CancelButton,
        [Description("Clock For Admin Bar Button")]
        ClockForAdminBarButton,
        [Description("Clock In Button")]
        ClockInButton,
        [Description("Collect Button")]
        CollectButton,
        [Description("Collection")]
        Collection,
        [Description("Collection Item")]
        CollectionItem,
        [Description("Delete Time Button")]
        DeleteTimeButton,
        [Description("Deny Button")]
        DenyButton,
        [Description("Details Button")]
        DetailsButton,
        [Description("Details Button by Supervisor")]
        DetailsButtonSupervisor,
        [Description("Directions Button")]
        DirectionsButton,
        [Description("Discard Button")]
        DiscardButton,
        [Description("Edit Time Button")]
        EditTimeButton,
        [Description("Employee Selector")]
        EmployeeSelector,
        [Description("End Break Button")]
        EndBreakButton,
        [Description("Expand Button")]
        ExpandButton,
        [Description("Expand Record Button")]
        ExpandRecordButton,
        [Description("Expand Record Comment Button")]
        ExpandRecordCommentButton,
        [Description("Filter")]
        Filter,
        [Description("Go Button")]
        GoButton,
        [Description("Hospital Item")]
        HospitalItem,
        [Description("Hospitals Button")]
        HospitalsButton,
        [Description("Identify Button")]
        IdentifyButton,
        [Description("Identification")]
        Identification,
        [Description("Meal Break Button")]
        MealBreakButton,
        [Description("More Button")]
        MoreButton,
        [Description("Move")]
        Move,
        [Description("Notifications")]
        Notifications,
        [Description("Number of employees")]
        NumberOfEmployees,
        [Description("Others Clocked In Button")]
        OthersClockedInButton,
        [Description("Override Button")]
        OverrideButton,
        [Description("Position Button")]
        PositionButton,
        [Description("Pay Period Selector")]
        PayPeriodSelector,
        [Description("Push Token Change")]
        PushTokenChange,
        [Description("Push Token Log In")]
        PushTokenLogIn,
        [Description("Push Token Log Out")]
        PushTokenLogOut,
        [Description("Recollection")]
        Recollection,
        [Description("Reload Button")]
        ReloadButton,
        [Description("Request Button")]
        RequestButton,
        [Description("Request On Behalf Of Button")]
        RequestForOthersButton,
        [Description("Restaurant Item")]
        RestaurantItem,
        [Description("Restaurants Button")]
        RestaurantsButton,
        /// <summary>
        /// Key used by both Show overloads, for the Shown event and the extra Offline event.
        /// </summary>
        [Description("Screen")]
        Screen,
        [Description("Shift Details Button")]
        ShiftDetailsButton,
        [Description("Start Break Button")]
        StartBreakButton,
        [Description("Stop Button")]
        StopButton,
        [Description("Submit Button")]
        SubmitButton,
        [Description("Sync Button")]
        SyncButton,
        [Description("Time Off Setting")]
        TimeOffSetting,
        [Description("Unapprove Button")]
        UnapproveButton,
        [Description("Unapprove Button by Supervisor")]
        UnapproveButtonSupervisor,
        [Description("Update Button")]
        UpdateButton,
        [Description("View Attachment Button")]
        ViewAttachmentButton,
        [Description("View Button")]
        ViewButton,
        [Description("Week Selector")]
		WeekSelector,
        // Names the view models (006) use: a new event key, or a second name for the same key.
        [Description("Status Clock Out Button Pressed")]
        BUTTON_STATUS_CLOCK_OUT_PRESSED,
        [Description("Status End Meal Break Button Presented")]
        BUTTON_STATUS_END_MEAL_BREAK_PRESENTED,
        [Description("Meal Break Path")]
        MEALBREAK_PATH,
        [Description("Go Or Stop Button")]
        GoOrStop,
        [Description("No Connectivity")]
        NoConnectivity,
        /// <summary>
        /// Property.Offline and Value.Offline are separate members of two enums with the same
        /// Description; Show sends the Value one.
        /// </summary>
        [Description("Offline")]
        Offline,
        /// <summary>
        /// A property key, separate from Value.Select, which the Select method sends.
        /// </summary>
        [Description("Select")]
        Select,
        // Names the Blazor pages (002) use: a new event key.
        [Description("Approve Request")]
        ApproveRequest,
        [Description("Cancel Request")]
        CancelRequest,
        [Description("Deny Request")]
        DenyRequest,
        [Description("Edit Update Form")]
        EditUpdateForm,
        [Description("Employee Selector Okay")]
        EmployeeSelectorOkay,
        [Description("Employees Selected")]
        EmployeesSelected,
        [Description("Manage Direct Report")]
        ManageDirectReport,
        [Description("Online")]
        Online,
        [Description("Punch Detail")]
        PunchDetail,
        [Description("Select Day")]
        SelectDay,
        [Description("Reapprove Button")]
        TimeCardReapproveEmployee,
        [Description("Reapprove Button by Supervisor")]
        TimeCardReapproveSup,
        [Description("Time Off")]
        TimeOff,
        [Description("Type")]
        Type,
        // Rows the Android screens (007) track taps on.
        [Description("Shifts")]
        Shifts,
        [Description("Time Card List Row")]
        TimeCardListRow,
        /// <summary>
        /// Last implicitly numbered Property member; everything below is an alias.
        /// </summary>
        [Description("Time Card List Row Extended")]
        TimeCardListRowExtended,
        [Description("Add Time Button")]
        AddTimeRecord = AddTimeButton,
        [Description("Submit Button")]
        ApprovalSignatureSubmitted = SubmitButton,
        [Description("Collect Button")]
        ButtonCollectJobClock = CollectButton,
        [Description("Identify Button")]
        ButtonIdentifyJobClock = IdentifyButton,
        [Description("Assign Button")]
        ButtonIdentifyJobClockAssign = AssignButton,
        [Description("Details Button")]
        ButtonJobClockCollectDetails = DetailsButton,
        /// <summary>
        /// One value can have many names: ButtonJobClockCollectDetails, MyTimeCard and
        /// ApprovalsOverviewSelfDetail are all DetailsButton.
        /// </summary>
        [Description("Details Button")]
        MyTimeCard = DetailsButton,
        [Description("Details Button by Supervisor")]
        EmployeeTimeCard = DetailsButtonSupervisor,
        [Description("Approve Button")]
        MyTimeCardApprove = ApproveButton,
        [Description("Approve Button by Supervisor")]
        EmployeeTimeCardApprove = ApproveButtonSupervisor,
        [Description("Unapprove Button")]
        MyTimeCardUnapprove = UnapproveButton,
        [Description("Unapprove Button by Supervisor")]
        EmployeeTimeCardUnapprove = UnapproveButtonSupervisor,
        [Description("Clock In Button")]
        ClockIn = ClockInButton,
        [Description("Others Clocked In Button")]
        ClockedInViewTap = OthersClockedInButton,
        [Description("Collection")]
        CollectJobClock = Collection,
        [Description("Delete Time Button")]
        DeleteTimeRecord = DeleteTimeButton,
        [Description("Edit Time Button")]
        EditTimeRecord = EditTimeButton,
        [Description("Employee Selector")]
        EmployeeChangedFrom = EmployeeSelector,
        [Description("Assignment")]
        IdentifiedLocation = Assignment,
        [Description("Identification")]
        IdentifyJobClock = Identification,
        [Description("Recollection")]
        Intent = Recollection,
        [Description("Meal Break Button")]
        MealBreakButtonTap = MealBreakButton,
        [Description("Pay Period Selector")]
        PayPeriod = PayPeriodSelector,
        [Description("Reload Button")]
        Refresh = ReloadButton,
        /// <summary>
        /// Refresh and ReloadTimeCard are both ReloadButton.
        /// </summary>
        [Description("Reload Button")]
        ReloadTimeCard = ReloadButton,
        [Description("Week Selector")]
        ShowWeekHistory = WeekSelector,
        [Description("Collection Item")]
        TimeRecord = CollectionItem,
        // Second names the Blazor pages (002) use for the same key.
        [Description("Approve Button")]
        ApprovalActionApprove = ApproveButton,
        [Description("Details Button")]
        ApprovalsOverviewSelfDetail = DetailsButton,
        [Description("Details Button by Supervisor")]
        ApprovalsOverviewSupervisorDetail = DetailsButtonSupervisor,
        [Description("Directions Button")]
        Directions = DirectionsButton,
        [Description("Directions Button")]
        GetDirections = DirectionsButton,
        [Description("Number of employees")]
        EmployeeCount = NumberOfEmployees,
        [Description("Hospital Item")]
        Hospital = HospitalItem,
        [Description("Hospitals Button")]
        Hospitals = HospitalsButton,
        [Description("Restaurant Item")]
        Restaurant = RestaurantItem,
        [Description("Restaurants Button")]
        Restaurants = RestaurantsButton,
        /// <summary>
        /// IsOffline is Property.Offline.
        /// </summary>
        [Description("Offline")]
        IsOffline = Offline,
        [Description("More Button")]
        More = MoreButton,
        [Description("More Button")]
        ShowMore = MoreButton,
        [Description("Submit Button")]
        SubmitApprovalButton = SubmitButton,
        /// <summary>
        /// TC_DeleteButton is DeleteTimeButton, the same value as DeleteTimeRecord above.
        /// </summary>
        [Description("Delete Time Button")]
        TC_DeleteButton = DeleteTimeButton,
        [Description("Approve Button")]
        TimeCardApproveEmployee = ApproveButton,
        [Description("Approve Button by Supervisor")]
        TimeCardApproveSup = ApproveButtonSupervisor,
        [Description("Time Off")]
        Timeoff = TimeOff,
        [Description("Update Button")]
        UpdateSchedule = UpdateButton,
        [Description("View Attachment Button")]
        ViewedAttachmentsFromEventDetails = ViewAttachmentButton,
    }

    /// <summary>
    /// Event values. Besides outcomes such as Tap or Success, members name durations, count
    /// buckets, time-off kinds and API request paths. The numbering rule from Feature applies: new
    /// plain members go before the first alias.
    /// </summary>
    public enum Value
    {
        [Description("Complete")]
        Complete,
        [Description("Failure")]
        Failure,
        [Description("Select")]
        Select,
        [Description("Shown")]
        Shown,
        [Description("Success")]
        Success,
        [Description("Tap")]
        Tap,
        [Description("Changed")]
        Changed,
        [Description("Current To Previous")]
        CurrentToPrevious,
        [Description("Cancel")]
        Cancel,
        [Description("Clock Out")]
        ClockOut,
        [Description("Clock Out Offline")]
        ClockOutOffline,
        [Description("Eight Weeks")]
        EightWeeks,
        [Description("Four Weeks")]
        FourWeeks,
        [Description("Multiple From Own")]
        MultipleFromOwn,
        [Description("Two Weeks")]
        TwoWeeks,
        [Description("Less Than Five Seconds")]
        LessThanFiveSeconds,
        [Description("Five To Thirty Seconds")]
        FiveToThirtySeconds,
        [Description("Greater Than Thirty Seconds")]
        GreaterThanThirtySeconds,
        [Description("Details Not Tapped")]
        DetailsNotTapped,
        [Description("Greater Than One")]
        GreaterThanOne,
        [Description("Clock In Offline")]
        ClockInOffline,
        [Description("Show Offline")]
        ShowOffline,
        [Description("No Network")]
        NoNetwork,
        /// <summary>
        /// From here through GetTimesheetPolicyStatusMultiple the Descriptions are request paths.
        /// Braces such as {companyId} are literal text in the attribute, and this class never
        /// substitutes them.
        /// </summary>
        [Description("/v3/businesses/search")]
        SearchForBusinesses,
        [Description("/v3/companies/{companyId}/users/{userId}/locations/{locationId}/viewsets")]
        GetForLocation,
        [Description("/v3/companies/{companyId}/users/{userId}/schedule/shifts")]
        Shifts,
        [Description("/v3/companies/{companyId}/users/{userId}/employees")]
        GetEmployee,
        [Description("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timerecords/latest")]
        GetEmployeeState,
        [Description("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/policystatus?startDate={startDate}&endDate={endDate}&rowKeys={rowKey}")]
        GetPolicyStatus,
        [Description("/v3/companies/{companyId}/users/{userId}/payPeriods/list?startDate={startDate}&endDate={stopDate}")]
        PayPeriod,
        [Description("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timecard/summary")]
        ApprovalTimeCardSummary,
        [Description("/api/v4/DailyTimeCardSummary/payperiod/{payPeriodId}")]
        DailyApprovalTimeCardSummary,
        [Description("/v3/companies/{companyId}/users/{userId}/approvals/{employeeId}")]
        ApprovalApprovePayPeriod,
        [Description("/v3/companies/{companyId}/users/{userId}/approvals")]
        ApprovalGetApprovalState,
        [Description("/v3/companies/{companyId}/users/{userId}/punch")]
        Punch,
        [Description("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timecard/hoursworked")]
        ExistingTimeCard,
        [Description("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timerecords/{startDate}/{stopDate}")]
        NewTimeRecord,
        [Description("/v3/companies/{companyId}/users/{userId}/employees/{employeeId}/timerecords")]
        PutTimeRecord,
        [Description("/v3/companies/{companyId}/users/{userId}/devicetoken/{employeeId}/update")]
        UpdateDeviceToken,
        [Description("/v3/companies/{companyId}/users/{userId}/devicetoken/{token}")]
        DeleteDeviceToken,
        [Description("/v3/companies/{companyId}/users/{userId}/equipment")]
        PostEquipment,
        [Description("/v3/companies/{companyId}/users/{userId}/equipment/{equipmentId}")]
        PostEquipmentById,        
        /// <summary>
        /// PostEmployee and GetEmployee share one path text, as do NotificationSettings and
        /// ChangeNotificationSettings. Unlike aliases they have different numbers, so code can tell
        /// them apart even though their Descriptions match.
        /// </summary>
        [Description("/v3/companies/{companyId}/users/{userId}/employees")]
        PostEmployee,
        [Description("/v3/companies/{companyId}/users/{userId}/costcodes")]
        PostCostCode,
        [Description("/v3/companies/{companyId}/users/{userId}/locations")]
        PostLocation,
        [Description("/api/v4/UserNotificationSettings")]
        NotificationSettings,
        [Description("/api/v4/UserNotificationSettings")]
        ChangeNotificationSettings,
        [Description("/api/v4/Employees/{employeeId}/PlanBalances")]
        PlanBalances,
        [Description("/api/v4/Plan/{planId}/PlanEmployeeRequests/search")]
        PlanEmployeeRequestsSearch,
        [Description("/api/v4/Plan/{planId}/PlanEmployeeRequests/SearchMyRequests")]
        SearchMyRequests,
        /// <summary>
        /// The trailing PUT and POST are part of the text and are what separates CancelRequest from
        /// SubmitRequest, which share a path.
        /// </summary>
        [Description("/api/v4/Plan/{planId}/PlanEmployeeRequests PUT")]
        CancelRequest,
        [Description("/api/v4/Plan/{planId}/PlanEmployeeRequests POST")]
        SubmitRequest,
        [Description("/api/v4/Plan/{planId}/PlanEmployeeRequests/Approve")]
        ApproveRequest,
        [Description("/api/v4/Plan/{planId}/PlanEmployeeRequests/Deny")]
        DenyRequest,
        [Description("/api/v4/SchedulerEvents/ByEmployees")]
        ScheduleEvents,
        [Description("/api/v4/ScheduleEventAttachments")]
        ScheduleEventAttachments,
        [Description("/api/v4/timesheet/GridBulk?startDate={startDate}&endDate={endDate}")]
        Timesheets,
        [Description("/api/v4/timesheet/delete?localTime={localTime}")]
        TimesheetsDelete,
        [Description("/api/v4/timesheet/add")]
        TimesheetsAdd,
        [Description("/api/v4/timesheet/edit/{timesheetId}")]
        TimesheetEdit,
        [Description("/api/v4/timesheet/{timesheetId}")]
        Timesheet,
        [Description("/api/v4/timerecordstatus/multiple")]
        GetTimesheetPolicyStatusMultiple,
        [Description("Warned")]
        Warned,
        [Description("Ignored Warning")]
        IgnoredWarning,
        [Description("Clocked in or out within 5 min.")]
        ClockedInOrOutWithin5min,
        [Description("Tap Meal Break Start Reminder")]
        TapMealBreakStartReminder,
        [Description("Tap Meal Break End Reminder")]
        TapMealBreakEndReminder,
        [Description("Meal Break")]
        MealBreak,
        [Description("Own time card")]
        OwnTimeCard,
        [Description("Other's time card")]
        OthersTimeCard,
        /// <summary>
        /// Count buckets, with &gt;50 for anything above 50; callers choose the bucket, this class
        /// only sends it.
        /// </summary>
        [Description("0-10")]
        ZeroToTen,
        [Description("11-20")]
        ElevenToTwenty,
        [Description("21-30")]
        TwentyOneToThirty,
        [Description("31-40")]
        ThirtyOneToForty,
        [Description("41-50")]
        FortyOneToFifty,
        [Description(">50")]
        MoreThanFifty,
        [Description("Personal Time Off")]
        PersonalTimeOff,
        [Description("Sick Time")]
        SickTime,
        [Description("Holiday")]
        Holiday,
        [Description("Other Time Off")]
        OtherTimeOff,
        [Description("Voting Time")]
        VotingTime,
        [Description("Military Leave")]
        MilitaryLeave,
        [Description("Unpaid Time")]
        UnpaidTime,
        [Description("Parental Leave")]
        ParentalLeave,
        [Description("Bereavement")]
        Bereavement,
        [Description("Jury Duty")]
        JuryDuty,
        [Description("For entire crew")]
        ForEntireCrew,
        [Description("For part of crew")]
        ForPartOfCrew,
        [Description("For other")]
        ForOther,
        [Description("For self")]
        ForSelf,
        [Description("Online")]
        Online,
        /// <summary>
        /// Sent by Show(feature, false) as the value of the second Screen event.
        /// </summary>
        [Description("Offline")]   
        Offline,
        [Description("FileUnavailable")]
        FileUnavailable,
        /// <summary>
        /// Fixed value sent by the Update method.
        /// </summary>
        [Description("Update")]
		Update,
		/// <summary>
		/// GetTimeOffForScheduler, GetCompanyName and TimeRecordSummary come after the non-path
		/// members but are request paths as well.
		/// </summary>
		[Description("/api/v4/Plan/{planId}/PlanEmployeeRequests/GetForScheduler")]
		GetTimeOffForScheduler,
        [Description("/api/v4/Companies/companyname")]
        GetCompanyName,
        [Description("/api/v4/TimeRecordSummary")]
        TimeRecordSummary,
        // Names the view models (006) use: a new event value, or a second name for the same value.
        [Description("False")]
        False,
        [Description("Load")]
        Load,
        [Description("Meal Break Multiple")]
        MEALBREAK_MULTI,
        [Description("Meal Break Multiple Subset")]
        MEALBREAK_MULTI_SUBSET,
        [Description("Meal Break Multiple Not Own")]
        MEALBREAK_MULTI_NOT_OWN,
        [Description("Meal Break Own")]
        MEALBREAK_OWN,
        [Description("Multiple Employees")]
        MultipleEmployees,
        [Description("Never")]
        Never,
        // Names the Blazor pages (002) use: a new event key.
        [Description("Load Attachment Failure")]
        LoadAttachmentFailure,
        [Description("Not OK")]
        NotOK,
        [Description("Submitted")]
        Submitted,
        [Description("True")]
        True,
        [Description("Time Card Delete Direct Report")]
        TimeCardDeleteDirectReport,
        [Description("Time Card Delete Meal Break")]
        TimeCardDeleteMealBreak,
        [Description("Time Card Delete My Time")]
        TimeCardDeleteMyTime,
        [Description("Time Card Multi Select Direct Report")]
        TimeCardMultiSelectDirectReport,
        /// <summary>
        /// Last implicitly numbered Value member. Its Description equals that of
        /// Feature.TimeOffPlan, but it belongs to Value.
        /// </summary>
        [Description("Time Off Plan")]
        TimeoffPlan,
        /// <summary>
        /// These aliases share numbers too: After30Seconds, TimeGT30 and GreaterThanThirtySeconds
        /// are one value, as are Within5Seconds, TimeLT5 and LessThanFiveSeconds.
        /// </summary>
        [Description("Greater Than Thirty Seconds")]
        After30Seconds = GreaterThanThirtySeconds,
        [Description("Less Than Five Seconds")]
        Within5Seconds = LessThanFiveSeconds,
        [Description("Five To Thirty Seconds")]
        Within30Seconds = FiveToThirtySeconds,
        [Description("Other's time card")]
        Employee = OthersTimeCard,
        [Description("Own time card")]
        Personal = OwnTimeCard,
        [Description(">50")]
        FiftyPlus = MoreThanFifty,
        [Description("Four Weeks")]
        OneMonth = FourWeeks,
        [Description("Eight Weeks")]
        TwoMonths = EightWeeks,
        [Description("Current To Previous")]
        Previous = CurrentToPrevious,
        [Description("For self")]
        Self = ForSelf,
        [Description("For self")]
        SelfSelected = ForSelf,
        [Description("For other")]
        NotSelfSelected = ForOther,
        /// <summary>
        /// Value.Show is Value.Shown, the value the Show methods send.
        /// </summary>
        [Description("Shown")]
        Show = Shown,
        // Second names the Blazor pages (002) use for the same key.
        [Description("0-10")]
        TenOrLess = ZeroToTen,
        [Description("11-20")]
        Eleven_Twenty = ElevenToTwenty,
        [Description("21-30")]
        TwentyOne_Thirty = TwentyOneToThirty,
        [Description("31-40")]
        ThirtyOne_Forty = ThirtyOneToForty,
        [Description("41-50")]
        FortyOne_Fifty = FortyOneToFifty,
        [Description("Less Than Five Seconds")]
        TimeLT5 = LessThanFiveSeconds,
        [Description("Five To Thirty Seconds")]
        Time5_30 = FiveToThirtySeconds,
        [Description("Greater Than Thirty Seconds")]
        TimeGT30 = GreaterThanThirtySeconds,
        /// <summary>
        /// Other and NotSelfSelected are both ForOther, just as Self and SelfSelected are both
        /// ForSelf.
        /// </summary>
        [Description("For other")]
        Other = ForOther,
    }
}
