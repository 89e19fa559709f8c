/*
 * Searches for businesses matching a term near a latitude and longitude.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fabric.Services.Data.Google;

public interface IGoogleNearbyRemoteDataProvider
{
	Task<IEnumerable<Model.DataObjects.Business>> Search(string term, double latitude, double longitude);
}
