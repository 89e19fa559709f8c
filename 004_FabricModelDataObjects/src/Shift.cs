using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// One scheduled shift of a week's schedule.
/// </summary>
[Serializable]
public class Shift
{
    public DateTime FromDate { get; set; }

    public DateTime ToDate { get; set; }

    public ScheduleLocation Location { get; set; }

    public CostCode CostCode { get; set; }
}
