/*
 * Classifies time records: members after Unknown count up from 1, so ExternalPunchMarker is 17,
 * and the last four names reuse earlier values.
 */
namespace Fabric.Model.DataObjects
{
    public enum TimeRecordType
    {
        Unknown = 0,
        /// <summary>
        /// Inserting or reordering a member here renumbers every later one.
        /// </summary>
        TimeRecord,
        AutoLunch,
        AdditiveAutoLunch,
        TimeStamp,
        AdvancedAutoLunch,
        NegativeAdvancedAutoLunch,
        NegativeOvertimeRounding,
        AdditiveOvertimeRounding,
        AdditiveCallout,
        EditedAutoLunch,
        MealBreak,
        TimeOff,
        Timesheet,
        Edited,
        BreakIndicator,
        MealBreakIndicator,
        ExternalPunchMarker,
        AutomaticLunch = AutoLunch,
        AutomaticLunchDeduction = AutoLunch,
        AutoLunchWithTimes = EditedAutoLunch,
        Break = MealBreak,
    }

}
