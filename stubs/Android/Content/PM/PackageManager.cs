// Stands in for Android.Content.PM: the app's package facts and the device features and permissions.
using System;
using System.Collections.Generic;

namespace Android.Content.PM
{
	public enum Permission { Denied = -1, Granted = 0 }

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureBluetooth = "android.hardware.bluetooth";
		public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";

		/// <summary>Installed packages by name (the app itself is installed).</summary>
		public static readonly Dictionary<string, PackageInfo> Installed = new Dictionary<string, PackageInfo> ();
		public static readonly HashSet<string> SystemFeatures = new HashSet<string> { FeatureBluetooth, FeatureBluetoothLe };
		/// <summary>Permissions the user granted the app.</summary>
		public static readonly HashSet<string> GrantedPermissions = new HashSet<string> ();
		public static string AppVersionName { get; set; } = "1.0.0";

		public PackageInfo GetPackageInfo (string packageName, int flags)
		{
			if (packageName == Context.AppPackageName)
				return new PackageInfo { PackageName = packageName, VersionName = AppVersionName };
			lock (Installed)
				return Installed.TryGetValue (packageName, out var info) ? info : throw new NameNotFoundException (packageName);
		}

		public bool HasSystemFeature (string name) => SystemFeatures.Contains (name);

		/// <summary>
		/// The package name is ignored, so the answer always concerns the app's own grants, unlike
		/// Android.
		/// </summary>
		public Permission CheckPermission (string permission, string packageName)
		{
			lock (GrantedPermissions) return GrantedPermissions.Contains (permission) ? Permission.Granted : Permission.Denied;
		}

		public class NameNotFoundException : Java.Lang.Exception
		{
			public NameNotFoundException (string name) : base (name) { }
		}
	}
}
