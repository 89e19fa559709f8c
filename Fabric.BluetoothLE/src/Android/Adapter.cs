/*
 * Runs Bluetooth LE scans on the Android adapter and tracks the devices it connected. Each scan
 * gets its own Scan callback object, which holds that run's reported addresses and timeout token.
 * A result, timeout or stop is acted on only while that object is still the current _scan, so
 * leftovers from an earlier scan are ignored. Connected Device objects are kept in a list that
 * their disconnect callbacks remove them from, and that removal decides which disconnect event is
 * raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Fabric.BluetoothLE.Core;
using Fabric.BluetoothLE.Core.Contracts;
using Fabric.BluetoothLE.Core.EventArgs;
using AndroidScanMode = Android.Bluetooth.LE.ScanMode;
using ScanMode = Fabric.BluetoothLE.Core.ScanMode;

namespace Fabric.BluetoothLE.Android;

/// <summary>
/// Scans with the adapter's LE scanner and keeps the devices it connected.
/// </summary>
public class Adapter : IAdapter
{
    private readonly BluetoothAdapter _adapter;
    /// <summary>
    /// Guards _scan and _connectedDevices, which scan callbacks, timer continuations and callers
    /// touch from different threads.
    /// </summary>
    private readonly object _gate = new object();
    private readonly List<Device> _connectedDevices = new List<Device>();
    private Scan _scan;

    public Adapter(BluetoothAdapter adapter)
    {
        _adapter = adapter;
    }

    public int ScanTimeout { get; set; } = 10000;

    public ScanMode ScanMode { get; set; } = ScanMode.Balanced;

    public IReadOnlyList<IDevice> ConnectedDevices
    {
        // Returns a snapshot, so callers can enumerate it while devices connect or drop.
        get { lock (_gate) return _connectedDevices.ToList(); }
    }

    public event EventHandler<DeviceEventArgs> DeviceDiscovered;
    public event EventHandler<DeviceEventArgs> DeviceConnected;
    public event EventHandler<DeviceEventArgs> DeviceDisconnected;
    public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
    public event EventHandler ScanTimeoutElapsed;

    /// <summary>
    /// Starts the scan and returns; it ends on StopScanningForDevicesAsync or after ScanTimeout.
    /// </summary>
    public Task StartScanningForDevicesAsync()
    {
        // Ends any running scan first, so at most one scan is current at a time.
        StopScan(null);

        // A new callback object per run lets stale results and timers from a replaced scan be
        // recognized and dropped.
        var scan = new Scan(this);
        var settings = new ScanSettings.Builder().SetScanMode(ToAndroid(ScanMode)).Build();
        lock (_gate)
        {
            _scan = scan;
        }
        Trace.Message($"Scanning ({ScanMode}, {ScanTimeout} ms)");
        // A null filter list means every advertising device is reported.
        _adapter.BluetoothLeScanner.StartScan(null, settings, scan);

        // StopScan(scan) fails if this scan was already stopped or replaced, so only the scan
        // still current when the delay ends raises ScanTimeoutElapsed. For example, with the 10000
        // ms default, a scan stopped at 4000 ms cancels the token, and the continuation sees
        // IsCanceled.
        Task.Delay(ScanTimeout, scan.Timeout.Token).ContinueWith(t =>
        {
            if (!t.IsCanceled && StopScan(scan))
            {
                Trace.Message("Scan timed out");
                ScanTimeoutElapsed?.Invoke(this, System.EventArgs.Empty);
            }
        }, TaskScheduler.Default);

        return Task.CompletedTask;
    }

    public Task StopScanningForDevicesAsync()
    {
        StopScan(null);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Completes when the device is connected; throws when the connection fails.
    /// </summary>
    public async Task ConnectToDeviceAsync(IDevice device)
    {
        // Only Device objects made by this adapter are accepted. Any other IDevice fails the cast.
        var connecting = (Device)device;
        await connecting.ConnectAsync();
        lock (_gate)
        {
            // The device is listed only after ConnectAsync succeeded, so a failed connect leaves
            // no entry and raises no event.
            _connectedDevices.Add(connecting);
        }
        Trace.Message($"Connected: {connecting}");
        DeviceConnected?.Invoke(this, new DeviceEventArgs { Device = connecting });
    }

    /// <summary>
    /// Does not touch the list. The device is removed when its link reports the disconnect through
    /// OnDisconnected.
    /// </summary>
    public Task DisconnectDeviceAsync(IDevice device)
    {
        ((Device)device).Disconnect();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Called by a connected device when its link ended, asked for or not.
    /// </summary>
    internal void OnDisconnected(Device device, bool requested, GattStatus status)
    {
        lock (_gate)
        {
            // A device not in the list was never connected or has already been reported, so each
            // connection raises at most one disconnect event.
            if (!_connectedDevices.Remove(device))
            {
                return;
            }
        }

        Trace.Message($"Disconnected: {device} ({status})");
        // requested separates a disconnect asked for through DisconnectDeviceAsync from a link
        // that dropped on its own, which is reported with its GATT status.
        if (requested)
        {
            DeviceDisconnected?.Invoke(this, new DeviceEventArgs { Device = device });
        }
        else
        {
            DeviceConnectionLost?.Invoke(this, new DeviceErrorEventArgs { Device = device, ErrorMessage = $"Link lost ({status})" });
        }
    }

    /// <summary>
    /// Stops the running scan (or only the given one); false when it was not running.
    /// </summary>
    private bool StopScan(Scan only)
    {
        Scan scan;
        lock (_gate)
        {
            scan = _scan;
            // With only given, a scan that has since been replaced is left running and false is
            // returned.
            if (scan == null || (only != null && only != scan))
            {
                return false;
            }
            _scan = null;
        }

        // The platform stop and the timer cancel run outside the lock, after _scan is already
        // cleared.
        _adapter.BluetoothLeScanner.StopScan(scan);
        scan.Timeout.Cancel();
        return true;
    }

    private void OnScanResult(Scan scan, ScanResult result)
    {
        lock (_gate)
        {
            // Devices advertise again and again; each is reported once per scan.
            if (scan != _scan || !scan.Reported.Add(result.Device.Address))
            {
                // Results from a stopped or replaced scan, and repeat sightings of an address, are
                // dropped here.
                return;
            }
        }

        // A new Device is made for each first sighting, carrying the signal strength of that
        // result.
        DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = new Device(this, result.Device, result.Rssi) });
    }

    private static AndroidScanMode ToAndroid(ScanMode scanMode)
    {
        // Balanced and any value not listed fall through to the platform's balanced mode.
        switch (scanMode)
        {
            case ScanMode.Passive:
                return AndroidScanMode.Opportunistic;
            case ScanMode.LowPower:
                return AndroidScanMode.LowPower;
            case ScanMode.LowLatency:
                return AndroidScanMode.LowLatency;
            default:
                return AndroidScanMode.Balanced;
        }
    }

    /// <summary>
    /// The platform callback for one scan run, forwarding each result to its adapter together with
    /// its own identity.
    /// </summary>
    private class Scan : ScanCallback
    {
        private readonly Adapter _owner;

        public Scan(Adapter owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Holds the addresses already reported in this run. Because it belongs to the scan, a new
        /// scan reports each device again.
        /// </summary>
        public HashSet<string> Reported { get; } = new HashSet<string>();

        public CancellationTokenSource Timeout { get; } = new CancellationTokenSource();

        public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
            _owner.OnScanResult(this, result);
        }
    }
}
