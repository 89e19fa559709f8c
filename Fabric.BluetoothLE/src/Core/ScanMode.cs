namespace Fabric.BluetoothLE.Core;

/// <summary>
/// How eagerly a scan listens: lower latency finds devices sooner at the cost of power.
/// </summary>
public enum ScanMode
{
    Passive,
    LowPower,
    Balanced,
    LowLatency
}
