/*
 * Wraps one Android Bluetooth device and the GATT connection to it. ConnectAsync opens the
 * connection and returns a task that OnConnectionStateChange finishes: a result once connected, an
 * exception if the link drops first. Later drops are passed on to the adapter. Each GATT operation
 * goes through RunAsync, which parks a completion source that the matching Callback method fills
 * through CompleteOperation. Characteristic wrappers are cached per Android characteristic so that
 * OnCharacteristicChanged finds the wrapper a caller already holds. _gate guards the wrapper cache
 * and the pending operation, which the callbacks reach from their own thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Fabric.BluetoothLE.Core.Contracts;
using Java.Util;

namespace Fabric.BluetoothLE.Android;

/// <summary>
/// A device found by a scan, reached through a GATT connection. GATT allows one operation at a time,
/// so operations wait their turn and each completes when its callback arrives.
/// </summary>
public class Device : IDevice
{
    private readonly Adapter _adapter;
    private readonly BluetoothDevice _device;
    /// <summary>
    /// A single permit, so a second RunAsync waits here until the first one's finally releases it.
    /// </summary>
    private readonly SemaphoreSlim _operations = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Keyed by the Android characteristic, so a notification finds the same wrapper that Wrap
    /// handed out.
    /// </summary>
    private readonly Dictionary<BluetoothGattCharacteristic, Characteristic> _characteristics = new Dictionary<BluetoothGattCharacteristic, Characteristic>();
    private readonly object _gate = new object();
    private BluetoothGatt _gatt;
    /// <summary>
    /// Replaced on each ConnectAsync. It gets a result on a successful connect, or an exception on
    /// a disconnect that comes before the connect.
    /// </summary>
    private TaskCompletionSource<bool> _connecting;
    /// <summary>
    /// The operation waiting for its callback, or null between operations; it is only read or
    /// written under _gate.
    /// </summary>
    private TaskCompletionSource<(GattStatus Status, byte[] Value)> _operation;
    /// <summary>
    /// Discovery runs once per connection; ConnectAsync clears this flag.
    /// </summary>
    private bool _servicesDiscovered;
    /// <summary>
    /// Passed to the adapter on disconnection so it can tell a requested disconnect from a lost
    /// link.
    /// </summary>
    private bool _disconnectRequested;

    public Device(Adapter adapter, BluetoothDevice device, int rssi)
    {
        _adapter = adapter;
        _device = device;
        Rssi = rssi;
    }

    public string Name => _device.Name;

    public int Rssi { get; }

    /// <summary>
    /// An LE scan finds only LE devices.
    /// </summary>
    public bool IsClassic => false;

    internal BluetoothGatt Gatt => _gatt;

    public async Task<IService> GetServiceAsync(Guid id)
    {
        if (!_servicesDiscovered)
        {
            // DiscoverServices only starts discovery, and RunAsync waits for OnServicesDiscovered
            // to deliver the status. A null _gatt or a refused start also gives Failure, which
            // ends in the exception below.
            var (status, _) = await RunAsync(() => _gatt.DiscoverServices());
            if (status != GattStatus.Success)
            {
                throw new Exception($"Service discovery failed ({status})");
            }
            _servicesDiscovered = true;
        }

        // Guid.ToString gives the hyphenated form that UUID.FromString parses. A new Service
        // wrapper is made on every call; only characteristic wrappers are cached.
        var service = _gatt.GetService(UUID.FromString(id.ToString()));
        return service == null ? null : new Service(this, service);
    }

    public void ClassicWrite(byte[] bytes)
    {
        throw new NotSupportedException($"{Name} is not a classic device");
    }

    public byte[] ClassicRead(int count)
    {
        throw new NotSupportedException($"{Name} is not a classic device");
    }

    public override string ToString()
    {
        return $"{Name} [{_device.Address}]";
    }

    internal Task ConnectAsync()
    {
        // Asynchronous continuations keep the awaiting caller from running inline on the GATT
        // callback thread when the result is set.
        _connecting = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        _disconnectRequested = false;
        _servicesDiscovered = false;
        // autoConnect is false, so this makes a direct connection attempt. A fresh Callback is
        // bound to this device for each connection.
        _gatt = _device.ConnectGatt(Application.Context, false, new Callback(this));
        return _connecting.Task;
    }

    internal void Disconnect()
    {
        // Set before Disconnect so the disconnected callback sees it when it arrives.
        _disconnectRequested = true;
        _gatt?.Disconnect();
    }

    /// <summary>
    /// The wrapper for a characteristic, the same one each time, so notifications reach the
    /// handlers attached to it.
    /// </summary>
    internal Characteristic Wrap(BluetoothGattCharacteristic characteristic)
    {
        // Locked because the callback thread reads the same dictionary in OnCharacteristicChanged.
        lock (_gate)
        {
            if (!_characteristics.TryGetValue(characteristic, out var wrapper))
            {
                wrapper = new Characteristic(this, characteristic);
                _characteristics[characteristic] = wrapper;
            }
            return wrapper;
        }
    }

    /// <summary>
    /// Runs one GATT operation once the previous one has finished and waits for its callback.
    /// Returns Failure when the operation could not start.
    /// </summary>
    internal async Task<(GattStatus Status, byte[] Value)> RunAsync(Func<bool> start)
    {
        await _operations.WaitAsync();
        try
        {
            var operation = new TaskCompletionSource<(GattStatus, byte[])>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Stored before start() runs, so a callback that arrives at once already finds it.
            lock (_gate)
            {
                _operation = operation;
            }
            // When there is no connection or start() refuses, no callback will come, so Failure is
            // returned at once instead of waiting forever. The finally still clears the operation
            // and releases the permit.
            if (_gatt == null || !start())
            {
                return (GattStatus.Failure, null);
            }
            return await operation.Task;
        }
        finally
        {
            // After this, a late callback finds null and completes nothing.
            lock (_gate)
            {
                _operation = null;
            }
            _operations.Release();
        }
    }

    private void CompleteOperation(GattStatus status, byte[] value)
    {
        lock (_gate)
        {
            // TrySetResult ignores a second callback for an operation that is already done.
            _operation?.TrySetResult((status, value));
        }
    }

    private void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
    {
        // A Connected state with a status other than Success falls through to the check below and
        // is ignored.
        if (newState == ProfileState.Connected && status == GattStatus.Success)
        {
            _connecting.TrySetResult(true);
            return;
        }

        if (newState != ProfileState.Disconnected)
        {
            return;
        }

        // Closes the client for this connection; the next ConnectAsync makes a new one. The
        // pending operation is failed so its caller does not hang.
        gatt.Close();
        CompleteOperation(GattStatus.Failure, null);
        // A drop before the connect task finished counts as a failed connect, and the adapter is
        // not told.
        if (!_connecting.Task.IsCompleted)
        {
            _connecting.TrySetException(new Exception($"Connecting to {this} failed ({status})"));
            return;
        }
        _adapter.OnDisconnected(this, _disconnectRequested, status);
    }

    private void OnCharacteristicChanged(BluetoothGattCharacteristic characteristic)
    {
        Characteristic wrapper;
        lock (_gate)
        {
            // With no wrapper registered, wrapper stays null and the notification is dropped.
            _characteristics.TryGetValue(characteristic, out wrapper);
        }
        // The value is copied now: the next notification reuses the characteristic.
        wrapper?.OnValueUpdated((byte[])characteristic.GetValue().Clone());
    }

    /// <summary>
    /// Routes Android's callbacks to the owner. Discovery, reads, writes and descriptor writes all
    /// complete the single pending operation, so they match up only because RunAsync lets one run
    /// at a time.
    /// </summary>
    private class Callback : BluetoothGattCallback
    {
        private readonly Device _owner;

        public Callback(Device owner)
        {
            _owner = owner;
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            _owner.OnConnectionStateChange(gatt, status, newState);
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            _owner.CompleteOperation(status, null);
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            // The value is cloned so later reads cannot change the returned bytes. A null value
            // gives null.
            _owner.CompleteOperation(status, (byte[])characteristic.GetValue()?.Clone());
        }

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            _owner.CompleteOperation(status, null);
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            _owner.CompleteOperation(status, null);
        }

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            _owner.OnCharacteristicChanged(characteristic);
        }
    }
}
