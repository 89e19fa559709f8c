namespace Fabric.Model.DataObjects.TimeOff;

/// <summary>
/// The accrual methods of a time-off plan as the API sends them (an int, PlanBalance.AccrualMethod).
/// </summary>
public static class AccrualMethod
{
    /// <summary>The plan accrues nothing (see PlanBalance.IsNoAccrual).</summary>
    public const int NONE = 0;
}
