/*
 * Builds a display-ready row from one TimeRecord. It resolves localized location and cost-code
 * names with fallbacks, wraps each hours bucket in TimeCardHours, and derives a total. It sorts
 * the record's problems into error, warning, missed-meal and meal-length flags. It also formats a
 * start–stop time range and a shortened comment header. Edit and delete permissions are passed in
 * by the caller rather than worked out here.
 */
using System;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Extensions;
using System.Linq;

namespace Fabric.ViewModels
{
    public class TimeCardItemRecord
    {
        public Guid? TimeRecordId { get; set; }
        public Guid? StartRawEventId { get; set; }
        public Guid? StopRawEventId { get; set; }
        public Guid EmployeeId { get; set; }
        public string LocationName { get; }
        public string CostCodeName { get; }
        public TimeCardHours TotalHours { get; }
        public TimeCardHours RegularHours { get; }
        public TimeCardHours Overtime1Hours { get; }
        public TimeCardHours Overtime2Hours { get; }
        public TimeCardHours BreakHours { get; }
        public string RegularHoursLabel { get; }        
        public string Overtime1HoursLabel { get; } 
        public string Overtime2HoursLabel { get; } 
        public string TotalHoursLabel { get; }
        public string BreakHoursLabel { get; }
        public string TimeText { get; }
        public bool IsExpanded { get; set; }
        public bool IsSystemGenerated { get; set; }
        public string Type { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? StopDateTime { get; set; }
        public string DeleteButtonLabel { get; set; }
        public bool StopIsVirtualPunch { get; }
        public string EditButtonLabel { get; }
        public bool HasProblems { get; }
        public bool HasRecordProblems { get; }  
        public bool HasMealBreakProblems { get; }
        public bool HasMealBreakMissedProblem { get; }
        public bool HasMealBreakLengthProblem { get; }
        public string MealBreakLengthLabel { get; }
        public bool CanEdit { get; }
        public bool CanDelete { get; }
        public string Comment { get; set; }
        public string CommentHeader { get; set; }
        public bool IsCommentExpanded { get; set; }
        
        public TimeCardItemRecord(TimeRecord timeRecord, ILocalizationService localizationService, IAppPrefsService appPrefsService, Guid employeeId, bool canEdit, bool canDelete)
        {
            TimeRecordId = timeRecord.TimeRecordId;
            CanEdit = canEdit;
            CanDelete = canDelete;
            // Meal-break and break indicator records count as system generated; every other record
            // type does not.
            IsSystemGenerated = timeRecord.Type == TimeRecordType.MealBreakIndicator || timeRecord.Type == TimeRecordType.BreakIndicator;
            IsExpanded = false;
            // A null result from either formatter falls back to a localized placeholder, so both
            // names are never null.
            LocationName = timeRecord.FormatLocationName(appPrefsService) ?? localizationService.Localize("No Location");
            CostCodeName = timeRecord.FormatCostCodeName(appPrefsService) ?? localizationService.Localize("No Cost Code");

            // The total is null only when all four buckets are null; otherwise missing buckets
            // count as zero and unpaid break time is included. For example, Reg 8, OT1 null, OT2
            // null and Break 0.5 give a total of 8.5.
            double? total = timeRecord.Reg == null &&
                   timeRecord.OT1 == null &&
                   timeRecord.OT2 == null &&
                   timeRecord.Break == null
                ? null
                : (timeRecord.Reg      ?? 0) +
                  (timeRecord.OT1      ?? 0) +
                  (timeRecord.OT2      ?? 0) +
                  (timeRecord.Break    ?? 0);

            TotalHours = new TimeCardHours(total, localizationService);
            RegularHours = new TimeCardHours(timeRecord.Reg, localizationService);
            Overtime1Hours = new TimeCardHours(timeRecord.OT1, localizationService);
            Overtime2Hours = new TimeCardHours(timeRecord.OT2, localizationService);
            BreakHours = new TimeCardHours(timeRecord.Break, localizationService);
            RegularHoursLabel = localizationService.Localize("Reg");
            TotalHoursLabel = localizationService.Localize("Total");
            Overtime1HoursLabel = localizationService.Localize("OT1");
            Overtime2HoursLabel = localizationService.Localize("OT2");
            BreakHoursLabel = localizationService.Localize("Unp");
            EmployeeId = employeeId;
            StartRawEventId = timeRecord.StartRawEventId;
            StopRawEventId = timeRecord.StopRawEventId;
            DeleteButtonLabel = localizationService.Localize("Delete");
            EditButtonLabel = localizationService.Localize("Edit");
            StopIsVirtualPunch = timeRecord.StopIsVirtualPunch;
            Type = timeRecord.Type.ToString();
            StartDateTime = timeRecord.StartTime;
            StopDateTime = timeRecord.StopTime;
            // HasProblems covers any entry at all. Error entries set the record flag, Warning
            // entries set the meal-break flag, and the missed and too-long flags check each
            // entry's own Problems collection.
            HasProblems = timeRecord.Problems.Any();
            HasRecordProblems = timeRecord.Problems.Any(i => i.Type == TimeRecordProblemType.Error);
            HasMealBreakProblems = timeRecord.Problems.Any(i => i.Type == TimeRecordProblemType.Warning);
            HasMealBreakMissedProblem = timeRecord.Problems.Any(i => i.Problems.Contains(TimeRecordProblems.MealMissed));
            // A too-long meal break is reported only once the record has a stop time, so an open
            // record with that problem still reports false.
            HasMealBreakLengthProblem = timeRecord.Problems.Any(i => i.Problems.Contains(TimeRecordProblems.MealTooLong)) && StopDateTime != null;
            MealBreakLengthLabel = localizationService.Localize("Punched in early from meal break");

            var cultureInfo = localizationService.GetCultureForUser();
            // The "t" format is the culture's short time pattern. A missing start or stop time
            // shows a localized "?", so an open record reads like "9:00 AM – ?".
            var startTime = timeRecord.StartTime?.ToString("t", cultureInfo) ?? localizationService.Localize("?");
            var endTime = timeRecord.StopTime?.ToString("t", cultureInfo) ?? localizationService.Localize("?");
            // The separator template goes through Localize together with the two times as format
            // arguments.
            TimeText = localizationService.Localize("{0} – {1}", startTime, endTime);
            Comment = timeRecord.Comments;

            // CommentHeader is set only when comments exist; otherwise it keeps its default.
            // Comments longer than 30 characters are cut to their first 30 with "..." appended, so
            // a 45-character comment shows 30 characters plus the ellipsis, while one of exactly
            // 30 shows in full.
            if (timeRecord.Comments != null)
                CommentHeader = timeRecord.Comments.Length > 30 ? "Comment: " + timeRecord.Comments.Substring(0, 30) + "..." : "Comment: " + timeRecord.Comments;
        }
    }
}
