namespace Fabric.Services
{
    /// <summary>
    ///   Position source.
    /// </summary>
    public class PositionSource
    {
        /// <summary>
        ///   Gets or sets the name.
        /// </summary>
        /// <value> The name. </value>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value> <c> true </c> if this instance is enabled; otherwise, <c> false </c> . </value>
        public bool IsEnabled { get; set; }

        /// <summary>
        ///   Gets or sets the position.
        /// </summary>
        /// <value> The position. </value>
        public Position Position { get; set; }
    }
}
