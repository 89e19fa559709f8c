/*
 * Wraps one GATT characteristic of a connected device. Reads, writes and descriptor writes go
 * through the device's RunAsync, which starts the operation and yields its status and bytes.
 * Notification values arrive through OnValueUpdated. Value holds the most recent bytes from either
 * a read or a notification.
 */
using System;
using System.Threading.Tasks;
using Android.Bluetooth;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.BluetoothLE.Core.EventArgs;
using Java.Util;

namespace Fabric.BluetoothLE.Android;

/// <summary>
/// A characteristic of a connected device: written and read through GATT, notified through its
/// client configuration descriptor.
/// </summary>
public class Characteristic : ICharacteristic
{
    /// <summary>
    /// The Bluetooth base-UUID form of the standard 0x2902 Client Characteristic Configuration
    /// descriptor.
    /// </summary>
    private static readonly UUID ClientConfiguration = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

    private readonly Device _device;
    private readonly BluetoothGattCharacteristic _characteristic;

    public Characteristic(Device device, BluetoothGattCharacteristic characteristic)
    {
        _device = device;
        _characteristic = characteristic;
    }

    public byte[] Value { get; private set; }

    public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

    public Task StartUpdatesAsync()
    {
        return SetUpdates(true);
    }

    public Task StopUpdatesAsync()
    {
        return SetUpdates(false);
    }

    public async Task<bool> WriteAsync(byte[] data)
    {
        // The && stops before writing if SetValue fails. A failure status returns false rather
        // than throwing, unlike ReadAsync.
        var (status, _) = await _device.RunAsync(() =>
            _characteristic.SetValue(data) && _device.Gatt.WriteCharacteristic(_characteristic));
        return status == GattStatus.Success;
    }

    public async Task<byte[]> ReadAsync()
    {
        var (status, value) = await _device.RunAsync(() => _device.Gatt.ReadCharacteristic(_characteristic));
        if (status != GattStatus.Success)
        {
            throw new Exception($"Reading {_characteristic.Uuid} failed ({status})");
        }
        // Value changes only on a successful read.
        Value = value;
        return value;
    }

    /// <summary>
    /// Value is replaced before the event, so handlers read the new bytes from the characteristic.
    /// </summary>
    internal void OnValueUpdated(byte[] value)
    {
        Value = value;
        ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs { Characteristic = this });
    }

    /// <summary>
    /// Turns notifications on or off locally, then in the device's client configuration descriptor.
    /// </summary>
    private async Task SetUpdates(bool enable)
    {
        // Routes notifications locally first. The remote device is changed only after this
        // succeeds.
        if (!_device.Gatt.SetCharacteristicNotification(_characteristic, enable))
        {
            throw new Exception($"Notifications of {_characteristic.Uuid} could not be {(enable ? "enabled" : "disabled")}");
        }

        var descriptor = _characteristic.GetDescriptor(ClientConfiguration);
        // Without the descriptor, only the local setting changes and no error is raised.
        if (descriptor == null)
        {
            return;
        }

        // Writing the descriptor is what tells the device to start or stop sending notifications.
        var value = enable ? BluetoothGattDescriptor.EnableNotificationValue : BluetoothGattDescriptor.DisableNotificationValue;
        var (status, _) = await _device.RunAsync(() => descriptor.SetValue(value) && _device.Gatt.WriteDescriptor(descriptor));
        if (status != GattStatus.Success)
        {
            throw new Exception($"Writing the configuration of {_characteristic.Uuid} failed ({status})");
        }
    }
}
