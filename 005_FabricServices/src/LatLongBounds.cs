namespace Fabric.Services
{
    /// <summary>
    ///   A rectangle defining two Coordinate objects (Southwest and Northeast).
    /// </summary>
    public class LatLongBounds
    {
        /// <summary>
        ///   Gets or sets the south west point.
        /// </summary>
        /// <value> The south west point. </value>
        public Coordinate SouthWestPoint { get; set; }

        /// <summary>
        ///   Gets or sets the north east point.
        /// </summary>
        /// <value> The north east point. </value>
        public Coordinate NorthEastPoint { get; set; }

        /// <summary>
        ///   Initializes a new instance of the <see cref="LatLongBounds" /> class.
        /// </summary>
        /// <param name="minLong"> The minimum long. </param>
        /// <param name="maxLong"> The maximum long. </param>
        /// <param name="minLat"> The minimum lat. </param>
        /// <param name="maxLat"> The maximum lat. </param>
        /// <returns></returns>
        public LatLongBounds(double minLong, double maxLong, double minLat, double maxLat)
        {
            // The bounds are built from the four limits. Each Coordinate takes latitude first,
            // while this constructor takes longitude first.
            SouthWestPoint = new Coordinate(minLat, minLong);
            NorthEastPoint = new Coordinate(maxLat, maxLong);
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="LatLongBounds" /> class.
        /// </summary>
        /// <param name="southWestPoint"> The south west point. </param>
        /// <param name="northEastPoint"> The north east point. </param>
        /// <returns></returns>
        public LatLongBounds(Coordinate southWestPoint, Coordinate northEastPoint)
        {
            // The points are stored as given, with no check that the south west point lies below
            // and left of the north east point.
            SouthWestPoint = southWestPoint;
            NorthEastPoint = northEastPoint;
        }
    }
}
