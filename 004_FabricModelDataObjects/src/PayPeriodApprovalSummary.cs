/*
 * One employee's pay period approval snapshot: hour totals, approval flags, problems and period
 * dates. The hour totals are nullable, so null is distinct from zero hours.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Model.DataObjects;

public class PayPeriodApprovalSummary : ICloneable
{
    public EmployeeV2 Employee { get; set; }
    
    public double? Reg { get; set; }
    
    public double? OT1 { get; set; }
    
    public double? OT2 { get; set; }

    public double? Break { get; set; }

    public bool HasEmployeeApproval { get; set; }

    public bool HasSupervisorApproval { get; set; }

    public bool HasSignOffApproval { get; set; }

    public IList<TimeRecordProblem> Problems { get; set; }

    public bool IsDailyApprovals { get; set; }

    public int PayPeriodId { get; set; }
    
    public int? CurrentOrPreviousPayPeriod { get; set; }

    public bool IsClosed { get; set; }
    
    public DateTime StartDate { get; set; }

    public DateTime StopDate { get; set; }
    
    public bool CanEmployeeChangeApproval { get; set; }

    public bool CanSupervisorChangeApproval { get; set; }
    
    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares Employee and the Problems list with the
    /// original; editing that list through either object changes both.
    /// </summary>
    public object Clone() =>
        MemberwiseClone();
}
