/*
 * A per-employee pay period row holding hour totals, closed, downloaded and approval state, the
 * selected period, and any problems.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Model.DataObjects;

public class PayPeriodSummary : ICloneable
{
    public EmployeeV2 Employee { get; set; }

    public DateTime StartDate { get; set; }
    
    public DateTime StopDate { get; set; }

    public double? Reg { get; set; }
    
    public double? OT1 { get; set; }
    
    public double? OT2 { get; set; }
    
    public double? Break { get; set; }
    
    public bool IsClosed { get; set; }

    public bool IsEmployeeApproved { get; set; }

    public bool CanEmployeeChangeApproval { get; set; }

    public bool IsSupervisorApproved { get; set; }

    public bool CanSupervisorChangeApproval { get; set; }

    public bool IsDownloaded { get; set; }

    public int SelectedPayPeriod { get; set; }

    public int PayPeriodId { get; set; }
   
    public IList<TimeRecordProblem> Problems { get; set; }

    public bool IsDailyApprovals { get; set; }

    /// <summary>
    /// Shallow copy: Employee and Problems stay shared, while value-type fields such as the hour
    /// totals and flags are copied independently.
    /// </summary>
    public object Clone() =>
        MemberwiseClone();
}
