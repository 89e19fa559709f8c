/*
 * Shared constants: numeric entity type ids, fixed Guids for the meal break and clock-out cost
 * codes, and string keys for extra values.
 */
namespace Fabric.ViewModels.Utils;

public class Constants
{
    public class EntityTypes
    {
        /// <summary>
        /// Expression-bodied properties, so each read returns the same fixed number, but they are
        /// not compile-time constants and cannot be used as case labels.
        /// </summary>
        public static int Employee => 1;
        public static int Location => 2;
        public static int CostCode => 3;
        public static int Equipment => 4;
    }

    /// <summary>
    /// The Guid is parsed once at type initialization and compared against cost code Guids
    /// elsewhere.
    /// </summary>
    public static readonly Guid MealBreakCostCodeGuid =
        new Guid("5F6659D5-783A-469F-AF1A-17A192DE9E0C");

    public static readonly Guid ClockOutCostCodeGuid =
        new Guid("3E7CE3DD-CA59-4878-840B-FCA2ABB43411");

    /// <summary>
    /// Each key returns its own property name through nameof, so the stored string always equals
    /// the identifier. Renaming a property therefore changes the key text, and any value stored
    /// under the old key would no longer be found.
    /// </summary>
    public class ExtraKeys
    {
        public static string SelectedGuids { get { return nameof(SelectedGuids); } }
        public static string LocationName { get { return nameof(LocationName); } }
        public static string LocationLatitude { get { return nameof(LocationLatitude); } }
        public static string LocationLongitude { get { return nameof(LocationLongitude); } }
        public static string LocationCity { get { return nameof(LocationCity); } }
        public static string LocationState { get { return nameof(LocationState); } }
        public static string LocationZipCode { get { return nameof(LocationZipCode); } }
        public static string AddressLine2 { get { return nameof(AddressLine2); } }
        public static string AddressLine1 { get { return nameof(AddressLine1); } }
        public static string TimeRecord { get { return nameof(TimeRecord); } }
        /// <summary>
        /// The key text keeps this lowercase spelling, "selectedDate", because it comes from the
        /// identifier.
        /// </summary>
        public static string selectedDate { get { return nameof(selectedDate); } }
        public static string StartDateRange { get { return nameof(StartDateRange); } }
        public static string StopDateRange { get { return nameof(StopDateRange); } }
        public static string StartOrStopDate { get { return nameof(StartOrStopDate); } }
        public static string StartOrStopTime { get { return nameof(StartOrStopTime); } }
        public static string SelectedNames { get { return nameof(SelectedNames); } }
        public static string IsMealBreak { get { return nameof(IsMealBreak); } }
        public static string WorkDate { get { return nameof(WorkDate); } }
        public static string TimeOffRequest { get { return nameof(TimeOffRequest); } }
        public static string TimeOffPlanAvailableHours { get { return nameof(TimeOffPlanAvailableHours); } }
        public static string TimeOffPlanType { get { return nameof(TimeOffPlanType); } }
        public static string TimeOffPlanAccrualMethod { get { return nameof(TimeOffPlanAccrualMethod); } }
        public static string IsNextWeekAvailable { get { return nameof(IsNextWeekAvailable); } }
        public static string FirstDayOfWeek { get { return nameof(FirstDayOfWeek); } }
        public static string CreateTimeOffRequestModel { get { return nameof(CreateTimeOffRequestModel); } }
        public static string IsDateAndTime { get { return nameof(IsDateAndTime); } }
        public static string ShowFutureTimeWarning { get { return nameof(ShowFutureTimeWarning); } }
        public static string ShowPastTimeWarning { get { return nameof(ShowPastTimeWarning); } }
    }
}
