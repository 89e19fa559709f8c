/*
 * Creates a location from a LocationDetail, reporting success as a bool.
 */
using System.Threading.Tasks;
using Fabric.Model.DataObjects;

namespace Fabric.Services.Data.Location {
	public interface ILocationRemoteDataProvider {
		Task<bool> Create(LocationDetail request);
	}
}
