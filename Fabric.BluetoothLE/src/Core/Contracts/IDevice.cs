using System;
using System.Threading.Tasks;

namespace Fabric.BluetoothLE.Core.Contracts;

/// <summary>
/// A device found by a scan. Classic devices are read and written directly instead of through
/// services.
/// </summary>
public interface IDevice
{
    string Name { get; }

    int Rssi { get; }

    bool IsClassic { get; }

    /// <summary>
    /// The connected device's service with this id, or null when it has none.
    /// </summary>
    Task<IService> GetServiceAsync(Guid id);

    void ClassicWrite(byte[] bytes);

    byte[] ClassicRead(int count);
}
