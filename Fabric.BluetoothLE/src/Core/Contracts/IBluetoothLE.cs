using System;

namespace Fabric.BluetoothLE.Core.Contracts;

/// <summary>
/// The phone's Bluetooth LE: whether it exists and is on, its adapter, and the thread LE calls run on.
/// </summary>
public interface IBluetoothLE
{
    bool IsAvailable { get; }

    bool IsOn { get; }

    IAdapter Adapter { get; }

    /// <summary>
    /// Queues the action on the LE thread; callers pass async lambdas, which run there up to their
    /// first await.
    /// </summary>
    void RunOnLEThread(Action action);

    /// <summary>
    /// Gets the adapter ready ahead of the first scan.
    /// </summary>
    void WarmUp();
}
