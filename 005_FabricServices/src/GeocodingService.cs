/*
 * Wraps the MAUI Geocoding API in both directions. A position becomes an address built from the
 * first placemark, and an address text becomes the first matching coordinate. Both methods return
 * null when nothing matches. Only the forward lookup catches and logs errors, so a failure there
 * also comes back as null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Base;
using Microsoft.Maui.Devices.Sensors;

namespace Fabric.Services
{
    public class GeocodingService : IGeocodingService
    {
        public async Task<GeocodingAddress> GetAddressAsync(Position position)
        {
            // Errors from the reverse lookup are not caught here and reach the caller. The ?.
            // guards against a null sequence.
            var seq = await Geocoding.Default.GetPlacemarksAsync(position.Latitude, position.Longitude);
            var placemarks = seq?.FirstOrDefault();

            if (placemarks != null)
            {
                return new GeocodingAddress
                {
                    Street1 = placemarks.Thoroughfare,
                    Street2 = placemarks.SubThoroughfare,
                    City = placemarks.Locality,
                    State = placemarks.AdminArea,
                    Zip = placemarks.PostalCode,
                };
            }

            return null;
        }

        public async Task<GeocodingCoordinate> GetCoordinateAsync(string address)
        {
            try
            {
                // Location is a class, so comparing with default is a null check on an empty
                // result.
                var location = (await Geocoding.Default.GetLocationsAsync(address)).FirstOrDefault();
                if (location != default)
                {
                    return new GeocodingCoordinate { Latitude = location.Latitude, Longitude = location.Longitude };
                }
            }
            catch (Exception e)
            {
                // Logs under the "GEOS:GetCoordinateAsync" tag and falls through to null, so
                // callers cannot tell a failed lookup from one with no match.
                LogHost.Default.Error(e, "GEOS:GetCoordinateAsync");
            }

            return null;
        }
    }
}
