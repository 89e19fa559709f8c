/*
 * Lists the three actions on a time-off change request: approve, deny, cancel.
 */
namespace Fabric.Model.DataObjects.TimeOff
{
    public enum ChangeRequestOperation
    {
        Approve,
        Deny,
        Cancel,
    }

}
