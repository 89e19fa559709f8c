/*
 * Device event data that adds a message describing the failure.
 */
namespace Fabric.BluetoothLE.Core.EventArgs;

public class DeviceErrorEventArgs : DeviceEventArgs
{
    public string ErrorMessage { get; set; }
}
