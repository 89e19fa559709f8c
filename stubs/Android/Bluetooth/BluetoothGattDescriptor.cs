// Stands in for Android.Bluetooth.BluetoothGattDescriptor: a descriptor of a characteristic, such as the client configuration that turns notifications on.
using Java.Util;

namespace Android.Bluetooth
{
	public sealed class BluetoothGattDescriptor
	{
		byte[] value;

		internal BluetoothGattDescriptor (UUID uuid, BluetoothGattCharacteristic characteristic)
		{
			Uuid = uuid;
			Characteristic = characteristic;
		}

		public static byte[] EnableNotificationValue => new byte[] { 0x01, 0x00 };

		public static byte[] DisableNotificationValue => new byte[] { 0x00, 0x00 };

		public UUID Uuid { get; }

		public BluetoothGattCharacteristic Characteristic { get; }

		public byte[] GetValue () => value;

		public bool SetValue (byte[] value)
		{
			this.value = value;
			return true;
		}
	}
}
