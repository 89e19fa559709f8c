/*
 * Holds one row of the employee clock status list, plus event arguments that carry an employee Id
 * and its new check state; ClockForStatusViewModel fills these rows from clock events and reads
 * IsCheckOn to choose employees.
 */
using System;

namespace Fabric.ViewModels
{
    public class ClockForStatusItem
    {
        public bool IsOnMealBreak { get; set; }
        public string EmployeeName { get; set; }
        public Guid EmployeeGuid { get; set; }
        public string LocationName { get; set; }
        public string CostCodeName { get; set; }
        public DateTime StartDateTime { get; set; }
        public bool IsCheckOn { get; set; }
        public bool EmployeeHasMealBreakPolicy { get; set; }
    }

    public class ClockForStatusDayCheckTappedEventArgs : EventArgs
    {
        public Guid EmployeeId { get; set; }
        public bool IsChecked { get; set; }
    }
}
