/*
 * Event data for a time record, with its and the employee's ids, optional start and stop punch ids
 * and times, and a type string.
 */
using System;

namespace Fabric.ViewModels
{
    public class TimeRecordEventArgs : EventArgs
    {
        public Guid TimeRecordId { get; set; }
        public Guid EmployeeId { get; set; }
        /// <summary>
        /// Unlike the two ids above, these may be left null.
        /// </summary>
        public Guid? StartPunchId { get; set; }
        public Guid? StopPunchId { get; set; }
        public string Type { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? StopDateTime { get; set; }
    }
}
