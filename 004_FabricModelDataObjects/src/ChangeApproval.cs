/*
 * Carries the outcome of an approval change, the employee and supervisor approval flags, and
 * whether each may still change. Success is zero, so an unset Result reads as Success.
 */
namespace Fabric.Model.DataObjects;

public class ChangeApproval
{
    public ChangeApprovalResult Result { get; set; }

    public bool IsEmployeeApproved { get; set; }
    
    public bool CanEmployeeChangeApproval { get; set; }

    public bool IsSupervisorApproved { get; set; }

    public bool CanSupervisorChangeApproval { get; set; }
}

public enum ChangeApprovalResult
{
    Success = 0,
    GeneralFailure = 1,
    InvalidPayPeriodOffset = 2,
    InvalidApprovalType = 3,
    AuthorizationFailure = 4,
    InvalidApprover = 5,
    InvalidPayPeriodState = 6,
    InvalidApprovalState = 7
}
