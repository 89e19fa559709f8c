using System;

namespace Fabric.Services
{
    /// <summary>
    ///   A 2 dimensional coordinate... Latitude and Longitude.
    /// </summary>
    public class Coordinate
    {
        /// <summary>
        ///   Determines whether this object is equal to another.
        /// </summary>
        /// <param name="obj"> The obj. </param>
        /// <returns> System.Boolean. </returns>
        public override bool Equals(object obj)
        {
            // A non-Coordinate or a null argument is never equal.
            var coordinate = obj as Coordinate;
            if (coordinate == null)
                return false;

            var thisCoordinate = this;

            // Equality compares the default string form of both doubles, so values that format the
            // same compare equal.
            if ($"{coordinate.Latitude}|{coordinate.Longitude}" == $"{thisCoordinate.Latitude}|{thisCoordinate.Longitude}")
                return true;

            return false;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="Coordinate" /> class.
        /// </summary>
        /// <param name="latitude"> The latitude. </param>
        /// <param name="longitude"> The longitude. </param>
        /// <returns></returns>
        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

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
    }
}
