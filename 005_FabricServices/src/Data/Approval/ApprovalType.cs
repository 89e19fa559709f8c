/*
 * Two approval roles. MyTimeCard and EmployeeTimeCard are second names that share the Employee and
 * Supervisor values.
 */
namespace Fabric.Services.Data.Approval
{
    public enum ApprovalType
    {
        Employee   = 0,
        Supervisor = 1,
        MyTimeCard = Employee,
        EmployeeTimeCard = Supervisor,
    }
}
