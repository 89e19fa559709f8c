/*
 * Extends a grid row with the date its week starts on, which
 * TimesheetRemoteDataProvider.GetTimesheets fills in.
 */
using System;

namespace Fabric.Services.Data.Timesheet.Dto
{
    public class TimesheetWithStartDayOfWeek : TimesheetGridDto
    {
        public DateOnly StartDayOfWeek { get; set; }
    }
}
