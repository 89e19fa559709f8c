using System;
using System.Threading.Tasks;

namespace Fabric.BluetoothLE.Core.Contracts;

public interface IService
{
    /// <summary>
    /// The service's characteristic with this id, or null when it has none.
    /// </summary>
    Task<ICharacteristic> GetCharacteristicAsync(Guid id);
}
