/*
 * Daily approval roles with bit-style values of 4 and 1, unlike ApprovalType's values of 0 and 1.
 */
namespace Fabric.Services.Data.Approval
{
    public enum DailyApprovalType
    {
        Employee   = 0b0100,
        Supervisor = 0b0001
    }
}
