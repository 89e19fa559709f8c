// Stands in for Android.Bluetooth.BluetoothGattCharacteristic: a characteristic with the value last read, notified or set for writing.
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
	public sealed class BluetoothGattCharacteristic
	{
		byte[] value;

		/// <summary>
		/// Android's public constructor takes a UUID, properties and permissions. This stub takes a
		/// notify flag instead, and only a notifying characteristic gets a descriptor: the client
		/// configuration one.
		/// </summary>
		internal BluetoothGattCharacteristic (UUID uuid, bool notifies)
		{
			Uuid = uuid;
			Descriptors = new List<BluetoothGattDescriptor> ();
			if (notifies)
				Descriptors.Add (new BluetoothGattDescriptor (UUID.FromString ("00002902-0000-1000-8000-00805f9b34fb"), this));
		}

		public UUID Uuid { get; }

		public IList<BluetoothGattDescriptor> Descriptors { get; }

		public BluetoothGattDescriptor GetDescriptor (UUID uuid) => Descriptors.FirstOrDefault (d => d.Uuid.Equals (uuid));

		public byte[] GetValue () => value;

		public bool SetValue (byte[] value)
		{
			this.value = value;
			return true;
		}
	}
}
