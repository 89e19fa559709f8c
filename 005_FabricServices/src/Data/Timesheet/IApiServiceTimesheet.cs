/*
 * Declares the V4 Refit calls for timesheets. They cover a bulk grid read for several employees, a
 * single read, delete, add and edit, and a preview of which employees' approvals a change would
 * remove.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services.Data.Timesheet.Dto;
using Refit;

namespace Fabric.Services.Data.Timesheet
{
    internal interface IApiServiceTimesheet
    {
        /// <summary>
        /// The dates go as query values and the employee guids, already strings, as the JSON body.
        /// </summary>
        [Post("/api/v4/timesheet/GridBulk")]
        Task<IEnumerable<TimesheetWithStartDayOfWeek>> GetGridBulk([Header("Authorization")] string auth, string startDate, string endDate, [Body] string[] employeeGuids);

        [Get("/api/v4/timesheet/{timesheetId}")]
        Task<TimesheetDto> GetTimesheet([Header("Authorization")] string auth, int timesheetId);

        /// <summary>
        /// There is no route placeholder, so timesheetId and localTime are sent as query values.
        /// </summary>
        [Delete("/api/v4/timesheet/delete")]
        Task<TimeRecordStatusDto> DeleteTimesheetRecord([Header("Authorization")] string auth, int timesheetId, DateTimeOffset localTime);

        /// <summary>
        /// Adding returns several statuses while editing and deleting return one, all of the
        /// TimeRecordStatusDto type that HasTimesheetsProcessed takes.
        /// </summary>
        [Post("/api/v4/timesheet/add")]
        Task<IEnumerable<TimeRecordStatusDto>> AddTimeSheet([Header("Authorization")] string auth, [Body] TimesheetDto timesheet);

        [Put("/api/v4/timesheet/edit/{timesheetId}")]
        Task<TimeRecordStatusDto> EditTimesheet([Header("Authorization")] string auth, int timesheetId, [Body] TimesheetDto timesheet);

        /// <summary>
        /// The employees whose approvals the change would remove.
        /// </summary>
        [Post("/api/v4/timesheet/previewApprovalRemovals")]
        Task<List<EmployeeModelApiV4Dto>> PreviewApprovalRemovals([Header("Authorization")] string auth, [Body] TimesheetDto timesheet);
    }
}
