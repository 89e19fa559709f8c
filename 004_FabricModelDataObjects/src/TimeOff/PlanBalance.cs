/*
 * An employee's balance in one time-off plan: total, requested and available hours, accrual
 * method, and the plan's rules.
 */
using System;

namespace Fabric.Model.DataObjects.TimeOff;

[Serializable]
public class PlanBalance : ICloneable
{
    public Guid EmployeeGuid { get; set; }

    public int PlanEmployeeId { get; set; }

    public string PlanName { get; set; }

    public string PlanType { get; set; }

    public int AccrualMethod { get; set; }

    public double TotalBalance { get; set; }

    public double CurrentlyRequestedHours { get; set; }

    public double AvailableBalance { get; set; }

    /// <summary>
    /// Computed on every read and has no setter: AccrualMethod 0 gives true, while any other value,
    /// such as 2, gives false.
    /// </summary>
    public bool IsNoAccrual => AccrualMethod == 0;

    public bool PlanAllowsPartialDayRequests { get; set; }

    public bool PlanAllowsNegativeBalance { get; set; }

    public bool IsEligibleForNewRequests { get; set; }
    public object Clone() =>
        MemberwiseClone();
}
