// Stands in for Android.Content.Intent, IntentFilter, BroadcastReceiver and their flags and attributes.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";

		Bundle extras;

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context context, Type type) { ComponentType = type; }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Package { get; private set; }
		public ActivityFlags Flags { get; set; }
		/// <summary>The managed class an explicit intent names (activity or receiver).</summary>
		public Type ComponentType { get; }

		public Bundle Extras => extras == null ? null : new Bundle (extras);

		public Intent SetAction (string action) { Action = action; return this; }
		public Intent SetData (Android.Net.Uri data) { Data = data; return this; }
		public Intent SetPackage (string packageName) { Package = packageName; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }

		public Intent PutExtra (string name, string value) { (extras ??= new Bundle ()).PutString (name, value); return this; }
		public Intent PutExtra (string name, int value) { (extras ??= new Bundle ()).PutInt (name, value); return this; }
		public Intent PutExtra (string name, bool value) { (extras ??= new Bundle ()).PutBoolean (name, value); return this; }
		public Intent PutExtras (Bundle values) { (extras ??= new Bundle ()).PutAll (values); return this; }

		public string GetStringExtra (string name) => extras?.GetString (name);
		public int GetIntExtra (string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt (name, defaultValue);

		/// <summary>The activity that would handle this intent: the named class, or for a view of a URI the given (installed) package or the system.</summary>
		public ComponentName ResolveActivity (Android.Content.PM.PackageManager pm)
		{
			if (ComponentType != null)
				return new ComponentName (Context.AppPackageName, ComponentType.FullName);
			// Implicit intents resolve only for a view action with data. Other actions give null,
			// even where Android would find a handler.
			if (Action != ActionView || Data == null)
				return null;
			// With no package, the system is always reported as the handler, under the URI's
			// scheme.
			if (Package == null)
				return new ComponentName ("android", Data.Scheme);
			// An installed package is taken to handle the URI whether or not it declares an
			// activity for it.
			lock (Android.Content.PM.PackageManager.Installed)
				return Android.Content.PM.PackageManager.Installed.ContainsKey (Package) ? new ComponentName (Package, Data.Scheme) : null;
		}
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName (string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public string PackageName { get; }
		public string ClassName { get; }
	}

	public class IntentFilter : Java.Lang.Object
	{
		internal readonly List<string> Actions = new List<string> ();
		public IntentFilter () { }
		public IntentFilter (string action) { AddAction (action); }
		public void AddAction (string action) => Actions.Add (action);
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive (Context context, Intent intent);
	}

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x04000000, SingleTop = 0x20000000 }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Name { get; set; }
	}
}
