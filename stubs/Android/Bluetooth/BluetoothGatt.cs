// Stands in for Android.Bluetooth.BluetoothGatt: one GATT client connection; one operation at a time, answered through the callback on the connection's own thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Java.Util;

namespace Android.Bluetooth
{
	public sealed class BluetoothGatt
	{
		static readonly UUID ClientConfiguration = UUID.FromString ("00002902-0000-1000-8000-00805f9b34fb");

		readonly BluetoothDevice device;
		readonly BluetoothGattCallback callback;
		readonly BlockingCollection<Action> queue = new BlockingCollection<Action> ();
		readonly object gate = new object ();
		readonly HashSet<Guid> notificationsEnabled = new HashSet<Guid> ();
		readonly HashSet<Guid> subscribed = new HashSet<Guid> ();
		List<BluetoothGattService> services = new List<BluetoothGattService> ();
		bool connected;
		bool busy;

		internal BluetoothGatt (BluetoothDevice device, BluetoothGattCallback callback)
		{
			this.device = device;
			this.callback = callback;
			new Thread (Run) { IsBackground = true, Name = "gatt " + device.Address }.Start ();
		}

		SimulatedPeripheral Peripheral => device.Peripheral;

		internal void Connect ()
		{
			Post (() => {
				if (!BluetoothRadio.IsInRange (Peripheral)) {
					callback.OnConnectionStateChange (this, GattStatus.Failure, ProfileState.Disconnected);
					return;
				}
				lock (gate) connected = true;
				Peripheral.Attach (this);
				callback.OnConnectionStateChange (this, GattStatus.Success, ProfileState.Connected);
			});
		}

		public bool DiscoverServices ()
		{
			return Start (() => {
				services = Peripheral.Services.Select (s => new BluetoothGattService (UUID.FromString (s.Key.ToString ()),
					s.Value.Select (c => new BluetoothGattCharacteristic (UUID.FromString (c.ToString ()), Peripheral.CanNotify (c))))).ToList ();
				Finish ();
				callback.OnServicesDiscovered (this, GattStatus.Success);
			});
		}

		/// <summary>The service with this id, once services were discovered; otherwise null.</summary>
		public BluetoothGattService GetService (UUID uuid) => services.FirstOrDefault (s => s.Uuid.Equals (uuid));

		/// <summary>Sends the characteristic's current value; false while another operation runs.</summary>
		public bool WriteCharacteristic (BluetoothGattCharacteristic characteristic)
		{
			var value = (byte[]) characteristic.GetValue ()?.Clone () ?? new byte[0];
			return Start (() => {
				Peripheral.OnWrite (Guid.Parse (characteristic.Uuid.ToString ()), value);
				Finish ();
				// Every operation in this stub reports Success, whatever the peripheral did; on
				// Android the status can carry an error from the device.
				callback.OnCharacteristicWrite (this, characteristic, GattStatus.Success);
			});
		}

		public bool ReadCharacteristic (BluetoothGattCharacteristic characteristic)
		{
			return Start (() => {
				characteristic.SetValue (Peripheral.OnRead (Guid.Parse (characteristic.Uuid.ToString ())));
				Finish ();
				callback.OnCharacteristicRead (this, characteristic, GattStatus.Success);
			});
		}

		/// <summary>Whether notifications of the characteristic reach the callback; the peripheral sends them only once its client configuration descriptor is written.</summary>
		public bool SetCharacteristicNotification (BluetoothGattCharacteristic characteristic, bool enable)
		{
			lock (gate) {
				var id = Guid.Parse (characteristic.Uuid.ToString ());
				if (enable)
					notificationsEnabled.Add (id);
				else
					notificationsEnabled.Remove (id);
				return connected;
			}
		}

		public bool WriteDescriptor (BluetoothGattDescriptor descriptor)
		{
			var value = descriptor.GetValue ();
			return Start (() => {
				if (descriptor.Uuid.Equals (ClientConfiguration)) {
					var id = Guid.Parse (descriptor.Characteristic.Uuid.ToString ());
					lock (gate) {
						if (value != null && value.Length > 0 && (value [0] & 0x01) != 0)
							subscribed.Add (id);
						else
							subscribed.Remove (id);
					}
				}
				Finish ();
				callback.OnDescriptorWrite (this, descriptor, GattStatus.Success);
			});
		}

		/// <summary>Ends the connection; the callback then reports Disconnected.</summary>
		public void Disconnect ()
		{
			Post (() => {
				if (!EndLink ())
					return;
				callback.OnConnectionStateChange (this, GattStatus.Success, ProfileState.Disconnected);
			});
		}

		/// <summary>Releases the client; no more callbacks follow.</summary>
		public void Close ()
		{
			EndLink ();
			lock (gate)
				queue.CompleteAdding ();
		}

		internal void DeliverNotification (Guid characteristic, byte[] value)
		{
			Post (() => {
				lock (gate)
					if (!connected || !subscribed.Contains (characteristic) || !notificationsEnabled.Contains (characteristic))
						return;
				var target = services.SelectMany (s => s.Characteristics).FirstOrDefault (c => Guid.Parse (c.Uuid.ToString ()) == characteristic);
				target.SetValue (value);
				callback.OnCharacteristicChanged (this, target);
			});
		}

		/// <summary>The link dropped without either side asking.</summary>
		internal void LinkLost ()
		{
			Post (() => {
				if (!EndLink ())
					return;
				callback.OnConnectionStateChange (this, GattStatus.Failure, ProfileState.Disconnected);
			});
		}

		bool EndLink ()
		{
			lock (gate) {
				if (!connected)
					return false;
				connected = false;
				busy = false;
				subscribed.Clear ();
			}
			Peripheral.Detach (this);
			return true;
		}

		bool Start (Action operation)
		{
			lock (gate) {
				if (!connected || busy || queue.IsAddingCompleted)
					return false;
				busy = true;
				queue.Add (operation);
				return true;
			}
		}

		void Finish ()
		{
			lock (gate) busy = false;
		}

		void Post (Action action)
		{
			lock (gate)
				if (!queue.IsAddingCompleted)
					queue.Add (action);
		}

		void Run ()
		{
			foreach (var action in queue.GetConsumingEnumerable ()) {
				try {
					action ();
				} catch (Exception e) {
					Console.Error.WriteLine ($"GATT callback failed: {e}");
				}
			}
		}
	}

	/// <summary>Stands in for Android.Bluetooth.GattStatus: the outcome of a GATT operation.</summary>
	public enum GattStatus
	{
		Success = 0,
		/// <summary>
		/// Only these two codes exist here; the Android enum has further ones, such as
		/// ReadNotPermitted and WriteNotPermitted, which this stub never reports.
		/// </summary>
		Failure = 257,
	}

	/// <summary>Stands in for Android.Bluetooth.ProfileState: the state of a connection.</summary>
	public enum ProfileState
	{
		Disconnected = 0,
		Connecting = 1,
		Connected = 2,
		Disconnecting = 3,
	}
}
