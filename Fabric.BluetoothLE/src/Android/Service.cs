/*
 * Wraps a discovered GATT service and looks up its characteristics by id. It returns the device's
 * cached wrapper, so notifications reach the handlers already attached.
 */
using System;
using System.Threading.Tasks;
using Android.Bluetooth;
using Fabric.BluetoothLE.Core.Contracts;
using Java.Util;

namespace Fabric.BluetoothLE.Android;

/// <summary>
/// A discovered service of a connected device.
/// </summary>
public class Service : IService
{
    private readonly Device _device;
    private readonly BluetoothGattService _service;

    public Service(Device device, BluetoothGattService service)
    {
        _device = device;
        _service = service;
    }

    public Task<ICharacteristic> GetCharacteristicAsync(Guid id)
    {
        // Reads the services already discovered, so the task is complete at once; an unknown id
        // gives null.
        var characteristic = _service.GetCharacteristic(UUID.FromString(id.ToString()));
        return Task.FromResult<ICharacteristic>(characteristic == null ? null : _device.Wrap(characteristic));
    }
}
