using System.Threading.Tasks;

namespace Fabric.Services
{
	public interface IGeocodingService
    {
		/// <summary>
		/// Gets the address of a point by latitude and longitude
		/// </summary>
		/// <param name="position">an object containing latitude and longitude of a point</param>
		/// <returns>an object containing a formatted address, street, city, state, or error message if there was one</returns>
		Task<GeocodingAddress> GetAddressAsync(Position position);

		/// <summary>
		/// Gets a point's latitude and longitude from its address
		/// </summary>
		/// <param name="address">the address to look up</param>
		/// <returns>an object containing latitude and longitude, or error message if there was one</returns>
		Task<GeocodingCoordinate> GetCoordinateAsync(string address);
    }
}
