/*
 * Event data holding an employee id and a work date.
 */
using System;

namespace Fabric.ViewModels
{
    public class TimeCardAddTimeEventArgs : EventArgs
    {
        public Guid EmployeeId { get; set; }
        public DateTime WorkDate { get; set; }
    }
}
