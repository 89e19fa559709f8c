// Stand-in machinery with no Android counterpart: a Bluetooth LE peripheral simulated in process, with a GATT table, that scans find and GATT clients connect to.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Bluetooth
{
	public abstract class SimulatedPeripheral
	{
		readonly List<BluetoothGatt> links = new List<BluetoothGatt> ();

		protected SimulatedPeripheral (string name, string address)
		{
			Name = name;
			Address = address;
		}

		/// <summary>The advertised name.</summary>
		public string Name { get; }

		public string Address { get; }

		/// <summary>Signal strength a scan reports.</summary>
		public int Rssi { get; set; } = -60;

		/// <summary>The GATT table: each service id with its characteristic ids.</summary>
		public abstract IReadOnlyDictionary<Guid, Guid[]> Services { get; }

		/// <summary>Whether the characteristic sends notifications (it then has a client configuration descriptor).</summary>
		public abstract bool CanNotify (Guid characteristic);

		/// <summary>A central connected.</summary>
		protected internal virtual void OnConnected () { }

		/// <summary>A central disconnected or the link was lost.</summary>
		protected internal virtual void OnDisconnected () { }

		/// <summary>A central wrote the characteristic (called on that connection's thread).</summary>
		protected internal abstract void OnWrite (Guid characteristic, byte[] value);

		/// <summary>A central reads the characteristic.</summary>
		protected internal abstract byte[] OnRead (Guid characteristic);

		/// <summary>True while a central is connected; a connected peripheral stops advertising.</summary>
		internal bool IsConnected {
			get { lock (links) return links.Count > 0; }
		}

		/// <summary>Sends a notification to every connected central that subscribed to the characteristic.</summary>
		protected void Notify (Guid characteristic, byte[] value)
		{
			BluetoothGatt [] targets;
			lock (links) targets = links.ToArray ();
			foreach (var gatt in targets)
				gatt.DeliverNotification (characteristic, (byte[]) value.Clone ());
		}

		internal void Attach (BluetoothGatt gatt)
		{
			lock (links) links.Add (gatt);
			OnConnected ();
		}

		internal void Detach (BluetoothGatt gatt)
		{
			bool removed;
			lock (links) removed = links.Remove (gatt);
			if (removed)
				OnDisconnected ();
		}

		/// <summary>Drops every connection, as when the peripheral goes out of range.</summary>
		internal void DropLinks ()
		{
			BluetoothGatt [] targets;
			lock (links) targets = links.ToArray ();
			foreach (var gatt in targets)
				gatt.LinkLost ();
		}
	}

	/// <summary>
	/// Stand-in machinery with no Android counterpart: the peripherals in range of the phone. Scans find
	/// those that advertise; connections reach only those in range.
	/// </summary>
	public static class BluetoothRadio
	{
		static readonly List<SimulatedPeripheral> inRange = new List<SimulatedPeripheral> ();

		public static void Add (SimulatedPeripheral peripheral)
		{
			lock (inRange)
				if (!inRange.Contains (peripheral))
					inRange.Add (peripheral);
		}

		/// <summary>Takes the peripheral out of range; its connections are lost.</summary>
		public static void Remove (SimulatedPeripheral peripheral)
		{
			lock (inRange)
				inRange.Remove (peripheral);
			peripheral.DropLinks ();
		}

		internal static bool IsInRange (SimulatedPeripheral peripheral)
		{
			lock (inRange) return inRange.Contains (peripheral);
		}

		/// <summary>The peripherals advertising now: in range and not connected.</summary>
		internal static SimulatedPeripheral [] Advertising ()
		{
			lock (inRange) return inRange.Where (p => !p.IsConnected).ToArray ();
		}
	}
}
