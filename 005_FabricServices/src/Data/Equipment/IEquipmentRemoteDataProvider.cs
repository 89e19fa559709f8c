/*
 * Creates one equipment item, reporting success as a bool.
 */
using System.Threading.Tasks;

namespace Fabric.Services.Data.Equipment {
	public interface IEquipmentRemoteDataProvider {
		Task<bool> Create(Model.DataObjects.Equipment request);
	}
}
