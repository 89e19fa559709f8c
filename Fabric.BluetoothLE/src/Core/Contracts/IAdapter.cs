using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.BluetoothLE.Core.EventArgs;

namespace Fabric.BluetoothLE.Core.Contracts;

/// <summary>
/// Scans for devices and connects to them. Connections are reported through the events, not only
/// through the returned tasks.
/// </summary>
public interface IAdapter
{
    /// <summary>
    /// Milliseconds a scan runs before it stops and raises ScanTimeoutElapsed.
    /// </summary>
    int ScanTimeout { get; set; }

    ScanMode ScanMode { get; set; }

    IReadOnlyList<IDevice> ConnectedDevices { get; }

    /// <summary>
    /// Starts a scan; each device found is raised once through DeviceDiscovered.
    /// </summary>
    Task StartScanningForDevicesAsync();

    Task StopScanningForDevicesAsync();

    /// <summary>
    /// Completes once connected, after DeviceConnected was raised; throws when the connection fails.
    /// </summary>
    Task ConnectToDeviceAsync(IDevice device);

    /// <summary>
    /// Asks for the disconnection; DeviceDisconnected is raised when it has happened.
    /// </summary>
    Task DisconnectDeviceAsync(IDevice device);

    event EventHandler<DeviceEventArgs> DeviceDiscovered;

    event EventHandler<DeviceEventArgs> DeviceConnected;

    event EventHandler<DeviceEventArgs> DeviceDisconnected;

    /// <summary>
    /// Raised when a connected device goes away without being asked to.
    /// </summary>
    event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;

    event EventHandler ScanTimeoutElapsed;
}
