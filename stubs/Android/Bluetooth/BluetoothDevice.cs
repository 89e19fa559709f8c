// Stands in for Android.Bluetooth.BluetoothDevice: a remote device found by a scan, which a GATT client connects to.
using Android.Content;

namespace Android.Bluetooth
{
	public sealed class BluetoothDevice
	{
		internal BluetoothDevice (SimulatedPeripheral peripheral)
		{
			Peripheral = peripheral;
		}

		internal SimulatedPeripheral Peripheral { get; }

		public string Name => Peripheral.Name;

		public string Address => Peripheral.Address;

		/// <summary>Starts connecting; the callback's OnConnectionStateChange reports the outcome.</summary>
		public BluetoothGatt ConnectGatt (Context context, bool autoConnect, BluetoothGattCallback callback)
		{
			var gatt = new BluetoothGatt (this, callback);
			gatt.Connect ();
			return gatt;
		}
	}
}
