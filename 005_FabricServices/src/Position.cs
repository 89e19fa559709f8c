using System;

namespace Fabric.Services
{
    /// <summary>
    ///   A basic GPS position.
    /// </summary>
    public class Position
    {
        /// <summary>
        ///   Gets or sets the latitude.
        /// </summary>
        /// <value> The latitude. </value>
        public double Latitude { get; set; }

        /// <summary>
        ///   Gets or sets the longitude.
        /// </summary>
        /// <value> The longitude. </value>
        public double Longitude { get; set; }

        /// <summary>
        ///   The timestamp of the position.
        /// </summary>
        /// <value> The timestamp. </value>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        ///   The altitude of the position.
        /// </summary>
        /// <value> The altitude. </value>
        public double Altitude { get; set; }

        /// <summary>
        ///   The accuracy of the positon in metres.
        /// </summary>
        /// <value> The accuracy. </value>
        public double Accuracy { get; set; }

        /// <summary>
        ///   Gets or sets the name of the provider.
        /// </summary>
        /// <value> The name of the provider. </value>
        public string ProviderName { get; set; }
    }
}
