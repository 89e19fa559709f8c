/*
 * A plain address holder. GetAddressAsync fills the street, city, state and zip fields but never
 * sets Latitude or Longitude, so those stay null.
 */
namespace Fabric.Services
{
    public class GeocodingAddress
    {
        public string Street1 { get; set; }

        public string Street2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }
    }
}
