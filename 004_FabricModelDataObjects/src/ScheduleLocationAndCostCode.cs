/*
 * Names and optional Guids of a location and cost code, plus the location's address.
 */
using System;

namespace Fabric.Model.DataObjects;

public class ScheduleLocationAndCostCode
{
    public string CostCodeName { get; set; }
    public string LocationName { get; set; }
    public ScheduleAddress LocationAddress { get; set; }
    public Guid? CostCodeId { get; set; }
    public Guid? LocationId { get; set; }
}
