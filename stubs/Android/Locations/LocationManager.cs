// Stands in for Android.Locations: a LocationManager whose providers and fixes are set by the host, delivered to listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
	public class Location : Java.Lang.Object
	{
		/// <summary>
		/// Time starts at the current time; Android's new Location has time 0.
		/// </summary>
		public Location (string provider) { Provider = provider; Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds (); }
		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Altitude { get; set; }
		public float Accuracy { get; set; }
		public long Time { get; set; }
		/// <summary>
		/// These tests read the value itself; Android keeps a flag set by the setter, so an
		/// accuracy or altitude of 0 can still count.
		/// </summary>
		public bool HasAccuracy => Accuracy > 0;
		public bool HasAltitude => Altitude != 0;
	}

	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public interface ILocationListener : IJavaObject
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, [GeneratedEnum] Availability status, Bundle extras);
	}

	public class LocationChangedEventArgs : EventArgs
	{
		public LocationChangedEventArgs (Location location) { Location = location; }
		public Location Location { get; }
	}

	public class ProviderDisabledEventArgs : EventArgs
	{
		public ProviderDisabledEventArgs (string provider) { Provider = provider; }
		public string Provider { get; }
	}

	public class ProviderEnabledEventArgs : EventArgs
	{
		public ProviderEnabledEventArgs (string provider) { Provider = provider; }
		public string Provider { get; }
	}

	public class StatusChangedEventArgs : EventArgs
	{
		public StatusChangedEventArgs (string provider, Availability status, Bundle extras) { Provider = provider; Status = status; Extras = extras; }
		public string Provider { get; }
		public Availability Status { get; }
		public Bundle Extras { get; }
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";
		public const string PassiveProvider = "passive";

		readonly Dictionary<string, bool> providers = new Dictionary<string, bool> { [GpsProvider] = true, [NetworkProvider] = true, [PassiveProvider] = true };
		readonly Dictionary<string, Location> lastKnown = new Dictionary<string, Location> ();
		readonly List<(string provider, ILocationListener listener)> listeners = new List<(string, ILocationListener)> ();

		public IList<string> AllProviders { get { lock (providers) return providers.Keys.ToList (); } }

		public IList<string> GetProviders (bool enabledOnly) { lock (providers) return providers.Where (p => !enabledOnly || p.Value).Select (p => p.Key).ToList (); }

		public bool IsProviderEnabled (string provider) { lock (providers) return providers.TryGetValue (provider, out var on) && on; }

		public Location GetLastKnownLocation (string provider) { lock (providers) return lastKnown.TryGetValue (provider, out var l) ? l : null; }

		/// <summary>
		/// minTimeMs and minDistanceM are ignored, and a listener added twice is held and called
		/// twice; Android throttles by them and replaces a listener's earlier request.
		/// </summary>
		public void RequestLocationUpdates (string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
		{
			lock (providers) listeners.Add ((provider, listener));
		}

		public void RemoveUpdates (ILocationListener listener)
		{
			lock (providers) listeners.RemoveAll (l => l.listener == listener);
		}

		/// <summary>Turns a provider on or off (the device's location settings), telling its listeners.</summary>
		public void SetProviderEnabled (string provider, bool enabled)
		{
			lock (providers) providers [provider] = enabled;
			foreach (var l in ListenersOf (provider))
				if (enabled) l.OnProviderEnabled (provider); else l.OnProviderDisabled (provider);
		}

		/// <summary>A new fix from a provider: kept as its last known location and sent to its listeners.</summary>
		public void SetLocation (Location location)
		{
			if (!IsProviderEnabled (location.Provider))
				return;
			lock (providers) lastKnown [location.Provider] = location;
			foreach (var l in ListenersOf (location.Provider))
				l.OnLocationChanged (location);
		}

		List<ILocationListener> ListenersOf (string provider) { lock (providers) return listeners.Where (l => l.provider == provider).Select (l => l.listener).ToList (); }
	}
}
