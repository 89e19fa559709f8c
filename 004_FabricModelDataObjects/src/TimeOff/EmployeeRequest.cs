/*
 * A time-off request: plan, span, total hours, status, per-day Dates, and who approved, canceled,
 * created and modified it, and when. EmployeeRequestDetails wraps a request with display names and
 * numbers for the people involved.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Model.DataObjects.TimeOff;

[Serializable]
public class EmployeeRequest : ICloneable
{
    public int RequestId { get; set; }

    public Guid EmployeeGuid { get; set; }

    public int PlanEmployeeId { get; set; }

    public string PlanName { get; set; }

    public int? PlanId { get; set; }

    public DateTime StartDateTime { get; set; }

    public DateTime EndDateTime { get; set; }

    public double TotalHours { get; set; }

    public RequestStatus Status { get; set; }

    public bool IncludeWeekends { get; set; }

    public List<Date> Dates { get; set; }

    /// <summary>
    /// The approver and canceler fields are nullable, so null marks that no approver or canceler is
    /// recorded.
    /// </summary>
    public Guid? ApproverApplicationUserId { get; set; }

    public DateTime? ApprovalDate { get; set; }

    public string ApproverComments { get; set; }

    public Guid? CancelerApplicationUserId { get; set; }

    public DateTime? CancelDate { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid CreatedByApplicationUserId { get; set; }

    public DateTime ModifiedDate { get; set; }

    public Guid ModifiedByApplicationUserId { get; set; }

    public string Comments { get; set; }
    
    public double AvailableBalance { get; set; }
    
    /// <summary>
    /// Shallow copy: the Dates list is shared, so adding a day through the clone also changes the
    /// original.
    /// </summary>
    public object Clone() =>
        MemberwiseClone();
}

[Serializable]
public class EmployeeRequestDetails
{
    /// <summary>
    /// Stores the given request reference as is, without copying; the name fields start null.
    /// </summary>
    public EmployeeRequestDetails(EmployeeRequest requestItem)
    {
        RequestItem = requestItem;

    }

    public EmployeeRequest RequestItem { get; set; }

    public string EmployeeName { get; set; }
    public string EmployeeNumber { get; set; }

    public string CreatedByEmployeeName { get; set; }
    public string CreatedByEmployeeNumber { get; set; }

    public string ApprovedDeniedByEmployeeName { get; set; }
    public string ApprovedDeniedByEmployeeNumber { get; set; }

    public string CanceledByEmployeeName { get; set; }
    public string CanceledByEmployeeNumber { get; set; }
}
