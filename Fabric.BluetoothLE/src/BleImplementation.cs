using System;
using System.Collections.Concurrent;
using System.Threading;
using Android.Bluetooth;
using Fabric.BluetoothLE.Core;
using Fabric.BluetoothLE.Core.Contracts;

namespace Fabric.BluetoothLE;

/// <summary>
/// Bluetooth LE over the phone's default adapter. LE work queued through RunOnLEThread runs in
/// order on one dedicated thread.
/// </summary>
public class BleImplementation : IBluetoothLE
{
    private readonly BlockingCollection<Action> _leQueue = new BlockingCollection<Action>();
    private readonly Lazy<IAdapter> _adapter;

    public BleImplementation()
    {
        _adapter = new Lazy<IAdapter>(() => new Android.Adapter(BluetoothAdapter.DefaultAdapter));
        new Thread(RunLEThread) { IsBackground = true, Name = "LE" }.Start();
    }

    public bool IsAvailable => BluetoothAdapter.DefaultAdapter != null;

    public bool IsOn => BluetoothAdapter.DefaultAdapter?.IsEnabled == true;

    public IAdapter Adapter => _adapter.Value;

    public void RunOnLEThread(Action action)
    {
        _leQueue.Add(action);
    }

    /// <summary>
    /// Creates the adapter now, so the first scan does not pay for it.
    /// </summary>
    public void WarmUp()
    {
        _ = Adapter;
    }

    private void RunLEThread()
    {
        foreach (var action in _leQueue.GetConsumingEnumerable())
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Trace.Message($"LE action failed: {e}");
            }
        }
    }
}
