/*
 * String constants for an approval's availability: approved, not approved, or locked against
 * approving or unapproving. Each value is spelled exactly like its constant name.
 */
namespace Fabric.Services.Data.Approval.Dto
{
    public static class ApprovalAvailabilityStrings
    {
        public const string Approved = "Approved";
        public const string NotApproved = "NotApproved";
        public const string LockedForApproval = "LockedForApproval";
        public const string LockedForUnapproval = "LockedForUnapproval";
    }
}
