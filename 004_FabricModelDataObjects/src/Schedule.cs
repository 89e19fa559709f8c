/*
 * Serializable week of shifts for one employee, keyed by a local Guid, with start of week and last
 * update time.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Model.DataObjects;

[Serializable]
public class Schedule
{
    public Guid LocalId { get; set; }

    public EmployeeV2 Employee { get; set; }

    public DateTime StartOfWeek { get; set; }

    public DateTime LastUpdated { get; set; }

    public IList<Shift> Shifts { get; set; }
}
