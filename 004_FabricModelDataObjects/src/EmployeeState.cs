using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// An employee's latest punch: where and on what they are clocked in, and since when.
/// </summary>
public class EmployeeState
{
    public DateTime? StartTime { get; set; }

    public DateTime? StopTime { get; set; }

    public Guid? LocationId { get; set; }

    public string LocationName { get; set; }

    public string LocationNumber { get; set; }

    public Guid CostCodeId { get; set; }

    public string CostCodeName { get; set; }

    public string CostCodeNumber { get; set; }
}
