using System;

namespace Fabric.Services
{
    /// <summary>
    ///   EventArgs for PositionServiceStatusChanged.
    /// </summary>
    public class PositionServiceStatusChangedEventArgs
        : EventArgs
    {
        /// <summary>
        ///   Gets or sets the status.
        /// </summary>
        /// <value> The status. </value>
        public PositionServiceStatus Status { get; set; }
    }
}
