namespace Fabric.Model.DataObjects.TimeOff
{
    public enum RequestStatus
    {
        /// <summary>
        /// Numbering starts at 1, so a default value of 0 matches no defined status.
        /// </summary>
        Pending = 1,
        Approved = 2,
        Completed = 3,
        Denied = 4,
        Expired = 5,
        Canceled = 6,
        /// <summary>
        /// A new request on its way to the server, which notifies the approvers and makes it
        /// Pending.
        /// </summary>
        PendingNotification = 7
    }
}
