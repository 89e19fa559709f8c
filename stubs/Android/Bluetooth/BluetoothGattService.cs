// Stands in for Android.Bluetooth.BluetoothGattService: a service of a connected device with its characteristics.
using System.Collections.Generic;
using System.Linq;
using Java.Util;

namespace Android.Bluetooth
{
	public sealed class BluetoothGattService
	{
		internal BluetoothGattService (UUID uuid, IEnumerable<BluetoothGattCharacteristic> characteristics)
		{
			Uuid = uuid;
			Characteristics = characteristics.ToList ();
		}

		public UUID Uuid { get; }

		public IList<BluetoothGattCharacteristic> Characteristics { get; }

		public BluetoothGattCharacteristic GetCharacteristic (UUID uuid) => Characteristics.FirstOrDefault (c => c.Uuid.Equals (uuid));
	}
}
