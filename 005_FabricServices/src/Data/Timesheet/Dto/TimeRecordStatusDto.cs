/*
 * Reports one record's status for an employee and end date, with a nullable completion flag.
 */
using System;

namespace Fabric.Services.Data.Timesheet.Dto
{
    public class TimeRecordStatusDto
    {
        public Guid EmployeeGuid { get; set; }
        public Guid RowKey { get; set; }
        public DateOnly EndDate { get; set; }
        public bool? IsComplete { get; set; }
    }
}
