/*
 * String constants for the outcome of an approval change: one success value and seven failure
 * kinds. The failures cover a general failure, a bad pay-period offset or approval type,
 * authorization, the approver, and the pay-period or approval state. Each value is spelled exactly
 * like its constant name.
 */
namespace Fabric.Services.Data.Approval.Dto
{
    public static class ChangeApprovalResultStrings
    {
        public const string Success = "Success";
        public const string GeneralFailure = "GeneralFailure";
        public const string InvalidPayPeriodOffset = "InvalidPayPeriodOffset";
        public const string InvalidApprovalType = "InvalidApprovalType";
        public const string AuthorizationFailure = "AuthorizationFailure";
        public const string InvalidApprover = "InvalidApprover";
        public const string InvalidPayPeriodState = "InvalidPayPeriodState";
        public const string InvalidApprovalState = "InvalidApprovalState";
    }
}
