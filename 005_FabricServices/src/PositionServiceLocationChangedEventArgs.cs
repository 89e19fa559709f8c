using System;

namespace Fabric.Services
{
    /// <summary>
    ///   EventArgs for PositionServiceLocationChanged.
    /// </summary>
    public class PositionServiceLocationChangedEventArgs
        : EventArgs
    {
        /// <summary>
        ///   Gets or sets the position.
        /// </summary>
        /// <value> The position. </value>
        public Position Postion { get; set; }
    }
}
