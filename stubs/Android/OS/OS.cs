// Stands in for Android.OS's device facts and clocks (Build, SystemClock, PowerManager, BatteryManager).
using System;
using System.Diagnostics;

namespace Android.OS
{
	public enum BuildVersionCodes { M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33, UpsideDownCake = 34 }

	public static class Build
	{
		public static string Device { get; set; } = "standin";
		public static string Model { get; set; } = "Stand-in device";
		public static string Manufacturer { get; set; } = "none";

		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.UpsideDownCake;
			public static string Release { get; set; } = "14";
		}
	}

	/// <summary>Time since boot; runs with real time and can be moved ahead, which fires alarms that become due.</summary>
	public static class SystemClock
	{
		static readonly Stopwatch sinceBoot = Stopwatch.StartNew ();
		static long skippedMillis;

		public static event Action TimeChanged;

		public static long ElapsedRealtime () => sinceBoot.ElapsedMilliseconds + System.Threading.Interlocked.Read (ref skippedMillis);
		public static long UptimeMillis () => ElapsedRealtime ();

		public static void Advance (TimeSpan time)
		{
			System.Threading.Interlocked.Add (ref skippedMillis, (long) time.TotalMilliseconds);
			TimeChanged?.Invoke ();
		}

		/// <summary>Wall-clock time as Java's System.currentTimeMillis, including any time moved ahead.</summary>
		internal static long CurrentTimeMillis () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds () + System.Threading.Interlocked.Read (ref skippedMillis);
	}

	public class PowerManager : Java.Lang.Object
	{
		public bool IgnoringBatteryOptimizations { get; set; }
		public bool IsIgnoringBatteryOptimizations (string packageName) => IgnoringBatteryOptimizations;
	}

	public enum BatteryProperty { ChargeCounter = 1, CurrentNow = 2, Capacity = 4 }

	public class BatteryManager : Java.Lang.Object
	{
		public int CapacityPercent { get; set; } = 100;
		public int GetIntProperty (int id) => id == (int) BatteryProperty.Capacity ? CapacityPercent : 0;
	}
}
