/*
 * An employee's week of time records with approval, closed and next-week flags. Clone is shallow,
 * so the clone shares Employee, TimeRecords and the DailyApprovals list.
 */
using System;
using System.Collections.Generic;
using Fabric.Model.DataObjects;

namespace Fabric.Model.DataObjects;

[Serializable]
public class TimeCard : ICloneable
{
    public Guid LocalId { get; set; }

    public Employee Employee { get; set; }

    public DateTime StartOfWeek { get; set; }

    public DateTime LastUpdated { get; set; }

    public IList<TimeRecord> TimeRecords { get; set; }

    public List<DateTime> DailyApprovals { get; set; } = new();

    public bool IsApproved { get; set; }

    public bool IsClosed { get; set; }

    public bool IsNextWeekAvailable { get; set; }

    public object Clone() => MemberwiseClone();
}
