/*
 * Event data naming the device that an adapter event concerns.
 */
using Fabric.BluetoothLE.Core.Contracts;

namespace Fabric.BluetoothLE.Core.EventArgs;

public class DeviceEventArgs : System.EventArgs
{
    public IDevice Device { get; set; }
}
