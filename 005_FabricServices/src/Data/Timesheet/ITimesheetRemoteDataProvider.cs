/*
 * Defines timesheet access for callers. It offers a multi-employee range read with an optional
 * week start, a single read, delete, add and edit, and an approval-removal preview. Unlike the
 * Refit client, no method here takes an auth value.
 */
using Fabric.Services.Data.Timesheet.Dto;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Fabric.Services.Data.Timesheet
{
    public interface ITimesheetRemoteDataProvider
    {
        Task<List<TimesheetWithStartDayOfWeek>> GetTimesheets(IEnumerable<Guid> employeeGuids, DateTime startDate, DateTime stopDate, DayOfWeek? startDayOfWeek);
        Task<TimesheetDto> GetTimesheet(int timesheetId);
        Task<TimeRecordStatusDto> DeleteTimesheetRecord(int timesheetId);
        Task<IEnumerable<TimeRecordStatusDto>> AddTimesheet(TimesheetDto timesheet);
        Task<TimeRecordStatusDto> EditTimesheet(int timesheetId, TimesheetDto timesheet);
        Task<List<EmployeeModelApiV4Dto>> PreviewApprovalRemovals(TimesheetDto timesheet);
    }
}
