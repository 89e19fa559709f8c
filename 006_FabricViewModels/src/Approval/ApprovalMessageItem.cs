/*
 * Holds one message text for approval screens to show.
 */
namespace Fabric.ViewModels.Approval;

public class ApprovalMessageItem
{
    public string Message { get; set; }
}
