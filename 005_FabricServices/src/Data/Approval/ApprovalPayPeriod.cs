/*
 * Names a pay period by its offset from the current one: 0 is current, -1 is previous.
 */
namespace Fabric.Services.Data.Approval
{
    public enum ApprovalPayPeriod
    {
        Current = 0,
        Previous = -1
    }
}
