/*
 * Screens that navigation presents and dismisses. The first block holds distinct values counted
 * from Unknown at 0. ClockForActivity, ClockForConfirm and EmployeeCrewChooser continue that count
 * with new values. Every member after them is a second name that shares an earlier value.
 */
namespace Fabric.Services
{
  public enum Screen
  {
    Unknown,

    ApprovalSummary,
    ApprovalSignature,
    ApprovalDetail,

    Chooser,

    ClockedInList,

    ClockIn,
    ClockOut,

    CloudSettings,

    Collect,
    Collecting,

    CollectionDetail,
    CollectionList,

    CurrentPosition,

    EmployeeChooser,

    Example,
    ExampleList,

    Help,

    Home,

    Identify,
    Identifying,

    JobClock,

    LocationChooser,
	CostCodeChooser,
	EquipmentChooser,


	MealBreak,

    Move,

    Provision,

    Recollect,

    Schedule,

    SignIn,

    SiteHubNearby,

    TimeCard,
    TimeCardAddTime,
    TimeCardGuide,

    TimeClock,

    Welcome,
    ShiftDetails,
    TimeOff,
    TimeOffMyRequests,
    TimeOffApprovals,
    TimeOffAllRequests,
    TimeOffOffline,
    TimeOffRequestDetail,
    TimeOffSettings,
    TimeOffRequestConfirm,
    DatePicker,
    TimePicker,
    ClockFor,
    ClockForStatus,
    // Names the view models (006) use: a screen of its own, or a second name for the same screen.
    ClockForActivity,
    ClockForConfirm,
    EmployeeCrewChooser,
    /// <summary>
    /// Every member from here on is a second name. A new screen must be added above this line with
    /// its own value.
    /// </summary>
    ApprovalDetails = ApprovalDetail,
    ApprovalReview = ApprovalSignature,
    DateChooser = DatePicker,
    TimeChooser = TimePicker,
    EmployeeChoose = EmployeeChooser,
    JobClockCollecting = Collecting,
    JobClockCollectionDetails = CollectionDetail,
    /// <summary>
    /// RecollectDetails maps to CollectionDetail, not to Recollect.
    /// </summary>
    RecollectDetails = CollectionDetail,
    JobClockIdentifying = Identifying,
    /// <summary>
    /// Both this and MoveLocationChooser map to LocationChooser.
    /// </summary>
    JobClockIdentificationLocationChooser = LocationChooser,
    MoveLocationChooser = LocationChooser,
    MealBreakConfirm = MealBreak,
    SignInJobClock = JobClock,
    // Second names the Android screens (007) use.
    TimeCardGuideDialog = TimeCardGuide,
    DatePickerFragment = DatePicker,
    /// <summary>
    /// An unvalued member added after this line would get TimePicker plus one, which is ClockFor's
    /// value, and would silently become a second name for ClockFor.
    /// </summary>
    TimePickerFragment = TimePicker,
  }
}
