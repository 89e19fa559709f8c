/*
 * An employee's schedule events and last refresh time; the event list starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Model.DataObjects;

public class EmployeeSchedule
{
    public Guid EmployeeId { get; set; }
    public DateTime LastRefresh { get; set; }
        
    public List<ScheduleEvent> ScheduleEvents { get; set; } = new();
}
