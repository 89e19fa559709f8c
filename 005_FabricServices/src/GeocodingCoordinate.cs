/*
 * A latitude and longitude pair returned by GeocodingService.GetCoordinateAsync.
 */
namespace Fabric.Services
{
    public class GeocodingCoordinate
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
