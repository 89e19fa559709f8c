/*
 * Groups one work date's time records for display, along with the day's total hours and a
 * culture-formatted header, and rolls the records' problem flags up to day level. Each day-level
 * flag is true when at least one record carries it. An empty record list therefore yields
 * all-false flags and hides the expand control. Only EmployeeId and IsExpanded can change after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Services;

namespace Fabric.ViewModels
{
    public class TimeCardItemDay
    {
        public List<TimeCardItemRecord> Records { get; }
        public Guid EmployeeId { get; set; }
        public string DayHeaderTextLeft { get; }
        public TimeCardHours DayHours { get; }
        public bool IsExpandVisible { get; }
        public bool IsExpanded { get; set; }
        public string MealBreakMissedText { get; }
        public string AddMealBreakText { get; }
        public bool HasProblems { get; }
        public bool HasRecordProblems { get; }
        public bool HasMealBreakProblems { get; }
        public bool HasMealBreakMissedProblem { get; }
        public DateTime WorkDate { get; }
        public bool UserHasMealPolicy { get; }
        public bool HasDailyApproval { get; }
        
        public TimeCardItemDay(List<TimeCardItemRecord> records, TimeCardHours totalHours, DateTime workDate, ILocalizationService localizationService, Guid employeeId, bool userHasMealPolicy, bool hasDailyApproval)
        {
            var culture = localizationService.GetCultureForUser();

            Records = records;
            IsExpanded = false;
            WorkDate = workDate;
            // The format gives abbreviated weekday, abbreviated month and the day number without a
            // leading zero, with names taken from the user's culture rather than the thread
            // culture.
            DayHeaderTextLeft = workDate.ToString("ddd MMM d", culture);
            DayHours = totalHours;
            EmployeeId = employeeId;
            AddMealBreakText = localizationService.Localize("Add Meal Break");
            MealBreakMissedText = localizationService.Localize("Missed Meal Break");
            // These four flags are any-of summaries over the records' own flags, so a single
            // flagged record marks the whole day.
            HasMealBreakMissedProblem = records.Any(r => r.HasMealBreakMissedProblem);
            HasProblems = records.Any(i => i.HasProblems);
            HasRecordProblems = records.Any(i => i.HasRecordProblems);
            HasMealBreakProblems = records.Any(i => i.HasMealBreakProblems);
            // The day can expand only when there is something inside it; a day with zero records
            // shows no expand control.
            IsExpandVisible = records.Count > 0;
            UserHasMealPolicy = userHasMealPolicy;
            HasDailyApproval = hasDailyApproval;
        }
    }
}
