// Stands in for Android.Content.Context: one in-process app (shared preferences, broadcasts, system services, started activities).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm";
		public const string BatteryService = "batterymanager";
		public const string BluetoothService = "bluetooth";
		public const string InputMethodService = "input_method";
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string PowerService = "power";
		public const string WindowService = "window";

		/// <summary>Makers of what GetSystemService returns, by service name; other stand-ins may add theirs.</summary>
		public static readonly Dictionary<string, Func<Context, Java.Lang.Object>> SystemServiceFactories = new Dictionary<string, Func<Context, Java.Lang.Object>> {
			[AlarmService] = c => new AlarmManager (),
			[NotificationService] = c => new NotificationManager (),
			[LocationService] = c => new Android.Locations.LocationManager (),
			[InputMethodService] = c => new Android.Views.InputMethods.InputMethodManager (),
			[PowerService] = c => new Android.OS.PowerManager (),
			[BatteryService] = c => new Android.OS.BatteryManager (),
			[WindowService] = c => new Android.Views.WindowManager (),
		};

		static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object> ();
		static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences> ();
		static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(BroadcastReceiver, IntentFilter)> ();

		/// <summary>Activities asked for through StartActivity, oldest first (the host starts them).</summary>
		public static readonly List<Intent> StartedActivities = new List<Intent> ();

		/// <summary>The app's package name (the host sets the one its manifest gives).</summary>
		public static string AppPackageName { get; set; } = "com.example.app";
		public static string DataDirectory { get; set; } = Path.Combine (Path.GetTempPath (), "android-standin");

		public Context () { }
		public Context (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public virtual Context ApplicationContext => Application.Context;
		public virtual string PackageName => AppPackageName;
		public virtual PackageManager PackageManager { get; } = new PackageManager ();
		public virtual Resources Resources => Resources.System;

		public virtual Java.Lang.Object GetSystemService (string name)
		{
			lock (services) {
				if (!services.TryGetValue (name, out var service) && SystemServiceFactories.TryGetValue (name, out var make))
					services [name] = service = make (ApplicationContext ?? this);
				return service;
			}
		}

		public virtual ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode)
		{
			lock (preferences) {
				if (!preferences.TryGetValue (name, out var prefs))
					preferences [name] = prefs = new SharedPreferences ();
				return prefs;
			}
		}

		public virtual Java.IO.File GetDatabasePath (string name) => new Java.IO.File (Path.Combine (DataDirectory, "databases", name));

		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter) => RegisterReceiver (receiver, filter, ReceiverFlags.Exported);

		/// <summary>
		/// The flags are ignored and null is always returned, whereas Android returns the current
		/// sticky intent that matches the filter, such as the battery state.
		/// </summary>
		public virtual Intent RegisterReceiver (BroadcastReceiver receiver, IntentFilter filter, ReceiverFlags flags)
		{
			lock (receivers) receivers.Add ((receiver, filter));
			return null;
		}

		public virtual void UnregisterReceiver (BroadcastReceiver receiver)
		{
			lock (receivers)
				if (receivers.RemoveAll (r => r.receiver == receiver) == 0)
					throw new Java.Lang.IllegalArgumentException ("Receiver not registered: " + receiver);
		}

		/// <summary>Delivers to the receiver class the intent names, else to every registered receiver whose filter has its action.</summary>
		public virtual void SendBroadcast (Intent intent)
		{
			// Android delivers broadcasts asynchronously on the main thread. Here, OnReceive runs
			// synchronously on the caller's thread. An explicit intent gets a new receiver
			// instance each time, and implicit intents match on action alone.
			if (intent.ComponentType != null) {
				var receiver = (BroadcastReceiver) Activator.CreateInstance (intent.ComponentType);
				receiver.OnReceive (this, intent);
				return;
			}
			List<BroadcastReceiver> targets;
			lock (receivers) targets = receivers.Where (r => r.filter.Actions.Contains (intent.Action)).Select (r => r.receiver).ToList ();
			foreach (var r in targets)
				r.OnReceive (this, intent);
		}

		/// <summary>
		/// The intent is only recorded and nothing is launched. Unlike Android, this does not throw
		/// when a non-activity context omits NewTask.
		/// </summary>
		public virtual void StartActivity (Intent intent)
		{
			lock (StartedActivities) StartedActivities.Add (intent);
		}

		public Drawable GetDrawable (int id) => Resources.GetDrawable (id, null);

		public TypedArray ObtainStyledAttributes (IAttributeSet set, int [] attrs) => new TypedArray (set, attrs, Resources);
	}

	public enum FileCreationMode { Private = 0 }

	[Flags]
	public enum ReceiverFlags { Exported = 2, NotExported = 4 }
}
