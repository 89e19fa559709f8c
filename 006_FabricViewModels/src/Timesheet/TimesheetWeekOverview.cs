/*
 * Builds one employee's timesheet summary for a viewing range. The constructor sums the hour
 * totals over all entries, then splits the entries into one TimesheetDay per date. The range is
 * padded with empty days. Afterwards it marks approval state from the pay period summaries. A
 * period with daily approval marks each matching day. Any other period marks the whole week.
 * TimesheetDay and TimesheetRecord turn the raw decimal hours into TimeCardHours for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.PayPeriod.Dto;
using Fabric.Services.Data.Timesheet.Dto;
using Fabric.ViewModels.Extensions;

namespace Fabric.ViewModels.Timesheet
{
    public class TimesheetWeekOverview
    {
        public string EmployeeName { get; }
        
        public Guid EmployeeId { get; }
        
        public TimeCardHours RegularHours { get; }
        
        public TimeCardHours Overtime1Hours { get; }

        public TimeCardHours Overtime2Hours { get; }

        public TimeCardHours TotalHours { get; }

        public TimeCardHours BreakHours { get; }
        
        /// <summary>
        /// This is set once at construction from the local clock. It uses a fixed month/day/year
        /// pattern regardless of the user's culture.
        /// </summary>
        public string LastUpdated { get; } = DateTime.Now.ToString("MM/dd/yyyy");
        
        public bool ShowClosedLabel { get; private set; }

        public List<TimesheetDay> Days { get; set; } = new List<TimesheetDay>();

        public List<TimesheetWithStartDayOfWeek> Time { get; private set; }
        
        public bool IsWeekApproved { get; set; }

        public TimesheetWeekOverview(List<TimesheetWithStartDayOfWeek> time, (DateOnly StartDate, DateOnly EndDate) viewingRange, ILocalizationService localizationService, EmployeeDetail employee, IAppPrefsService appPrefsService, List<PayPeriodAndApprovalsSummaryDto> approvalData)
        {
            EmployeeName = employee.FormatName(appPrefsService);
            EmployeeId = employee.Id;
            RegularHours = new TimeCardHours((double)time.Sum(x => x.Regular), localizationService);
            Overtime1Hours = new TimeCardHours((double)time.Sum(x => x.Ot1), localizationService);
            Overtime2Hours = new TimeCardHours((double)time.Sum(x => x.Ot2), localizationService);
            // Unpaid time counts as break. It is left out of TotalHours, so Regular 8, Ot1 1.5,
            // Ot2 0 and Unpaid 0.5 give a total of 9.5 and breaks of 0.5.
            BreakHours = new TimeCardHours((double)time.Sum(x => x.Unpaid), localizationService);
            TotalHours = new TimeCardHours((double)time.Sum(x => x.Regular + x.Ot1 + x.Ot2), localizationService);
            Time = time;
            
            // This must run before the approval loop, because that loop walks Days.
            SeparateTimeIntoDays(time, viewingRange, localizationService);

            foreach (var day in Days)
            {
                // This finds the first pay period whose inclusive start and end dates contain the
                // day. A day that no period covers stays unapproved.
                var record =  approvalData.FirstOrDefault(x => day.WorkDate >= DateOnly.FromDateTime(x.PayPeriod.StartDate) && day.WorkDate <= DateOnly.FromDateTime(x.PayPeriod.EndDate));
                if (record is {} data)
                {
                    if (data.PayPeriod.IsDailyApproval)
                    {
                        // If the employee has no entry, dailyApprovals is null and the day counts
                        // as unapproved. Otherwise one summary with an approval on the same date
                        // is enough.
                        data.DailyApprovalSummaries.TryGetValue(EmployeeId, out var dailyApprovals);
                        day.IsApproved = dailyApprovals?.Exists(x => x.HasAnyApproval && DateOnly.FromDateTime(x.WorkDate) == day.WorkDate) ?? false;
                    }
                    else
                    {
                        // Once one day's period has an approved summary, the week stays approved
                        // and later days skip the lookup.
                        if (!IsWeekApproved)
                        {
                            data.ApprovalSummaries.TryGetValue(EmployeeId, out var summaryApprovals);
                            IsWeekApproved = summaryApprovals?.HasAnyApproval ?? false;
                        }
                    }
                }
            }
        }

        private void SeparateTimeIntoDays(List<TimesheetWithStartDayOfWeek> time, (DateOnly StartDate, DateOnly EndDate) viewingRange, ILocalizationService localizationService)
        {
            // Entries are grouped by their full WorkDate and then keyed by date only. Two WorkDate
            // values on one day with different times would collide in ToDictionary and throw.
            var groupedByDate = time.GroupBy(x => x.WorkDate).ToDictionary(x => DateOnly.FromDateTime(x.Key), x => x.ToList());
            
            // Ensure every day in viewingRange has an entry in groupedByDate, even if it's empty
            for (var day = viewingRange.StartDate; day <= viewingRange.EndDate; day = day.AddDays(1))
            {
                if (!groupedByDate.ContainsKey(day))
                {
                    groupedByDate.Add(day, new List<TimesheetWithStartDayOfWeek>());
                }
            }
            
            foreach (var group in groupedByDate)
            {
                var day = new TimesheetDay(group.Key, group.Value, localizationService);
                Days.Add(day);
            }
            
            // Dictionary order is not date order, so Days is replaced with a sorted copy.
            Days = Days.OrderBy(x => x.WorkDate).ToList();
        }

        public class TimesheetDay
        {
            public DateOnly WorkDate { get; set; }
            public string DayDisplay { get; set; }
            public List<TimesheetRecord> TimesheetRecords { get; set; }
            public TimeCardHours TotalHours { get; }
            public bool IsApproved { get; set; }

            /// <summary>
            /// An empty list gives a zero total and no records.
            /// </summary>
            public TimesheetDay(DateOnly workDate, List<TimesheetWithStartDayOfWeek> time, ILocalizationService localizationService)
            {
                WorkDate = workDate;
                // The pattern gives the abbreviated day name, the abbreviated month name and the
                // day without a leading zero, in the user's culture.
                DayDisplay = workDate.ToString("ddd MMM d", localizationService.GetCultureForUser());
                TotalHours = new TimeCardHours((double)time.Sum(x => x.Regular + x.Ot1 + x.Ot2), localizationService);
                TimesheetRecords = time.Select(x => new TimesheetRecord(x, localizationService)).ToList();
            }
        }

        /// <summary>
        /// Holds the display values of one timesheet entry, with the hours split by pay category.
        /// </summary>
        public class TimesheetRecord : ILocationCostCodeDisplay
        {
            public TimeCardHours TotalHours { get; }
            public TimeCardHours TotalHoursWithBreak { get; }
            public TimeCardHours RegularHours { get; }
            public TimeCardHours OT1Hours { get; }
            public TimeCardHours OT2Hours { get; }
            public TimeCardHours BreakHours { get; }
            public int? TimesheetId { get; }
            public string CostCodeDisplay { get; }
            public string LocationDisplay { get; }
            public Guid CostCodeGuid { get; }
            public Guid LocationGuid { get; }
            public string Comments { get; }
            public TimeRecordType Type { get; set; }

            public TimesheetRecord(TimesheetWithStartDayOfWeek timesheet, ILocalizationService localizationService)
            {
                TotalHours = new TimeCardHours((double)(timesheet.Regular + timesheet.Ot1 + timesheet.Ot2), localizationService);
                // Unlike TotalHours, this includes the unpaid break time.
                TotalHoursWithBreak = new TimeCardHours((double)(timesheet.Regular + timesheet.Ot1 + timesheet.Ot2 + timesheet.Unpaid), localizationService);
                RegularHours = new TimeCardHours((double)timesheet.Regular, localizationService);
                OT1Hours = new TimeCardHours((double)timesheet.Ot1, localizationService);
                OT2Hours = new TimeCardHours((double)timesheet.Ot2, localizationService);
                BreakHours = new TimeCardHours((double)timesheet.Unpaid, localizationService);
                TimesheetId = timesheet.TimesheetId;
                CostCodeDisplay = timesheet.CostCodeDisplay;
                LocationDisplay = timesheet.LocationDisplay;
                CostCodeGuid = timesheet.CostCodeGuid;
                LocationGuid = timesheet.LocationGuid;
                Comments = timesheet.Comments;
                Type = timesheet.Type;
            }
        }
        
        public interface ILocationCostCodeDisplay
        {
            string CostCodeDisplay { get; }
            string LocationDisplay { get; }
        }
    }
}
