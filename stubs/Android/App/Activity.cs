// Stands in for Android.App.Activity: a screen with a content view, a result, permission requests and a lifecycle the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

	public enum ActivityState { Initialized, Created, Started, Resumed, Destroyed }

	public class Activity : ContextWrapper
	{
		readonly FrameLayout content;
		string title;

		public Activity ()
		{
			content = new FrameLayout (this) { Id = Android.Resource.Id.Content };
			content.AttachToWindow ();
		}

		public ActivityState State { get; private set; }
		public Intent Intent { get; set; } = new Intent ();
		public string Title { get => title; set { title = value; OnTitleChanged (value); } }
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public bool IsFinishing { get; private set; }
		public Result ResultCode { get; private set; } = Result.Canceled;
		public Intent ResultData { get; private set; }
		public MenuInflater MenuInflater => new MenuInflater (this);
		public LayoutInflater LayoutInflater => LayoutInflater.From (this);

		/// <summary>The window's root (android.R.id.content).</summary>
		public ViewGroup ContentView => content;

		public View CurrentFocus => new View [] { content }.Concat (content.Descendants ()).LastOrDefault (v => v.IsFocused);

		public View FindViewById (int id) => content.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T) content.FindViewById (id);

		public void SetContentView (View view) { content.RemoveAllViews (); content.AddView (view); }
		public void SetContentView (int layoutResId) { content.RemoveAllViews (); LayoutInflater.Inflate (layoutResId, content, true); }

		public void SetResult (Result resultCode) => SetResult (resultCode, null);
		public void SetResult (Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

		public void Finish ()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			// Here the activity is destroyed at once, before Finish returns, whereas on Android
			// finish() only asks for it and OnDestroy runs later.
			PerformDestroy ();
		}

		/// <summary>
		/// The requestCode is dropped here, so nothing links the started activity to a later
		/// result, whereas Android keeps the code and hands it back in OnActivityResult.
		/// </summary>
		public virtual void StartActivityForResult (Intent intent, int requestCode) => StartActivity (intent);

		protected virtual void OnTitleChanged (string title) { }
		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults) { }

		// The host (the system) drives the lifecycle:
		public void PerformCreate (Bundle savedInstanceState) { if (State != ActivityState.Initialized) return; State = ActivityState.Created; OnCreate (savedInstanceState); OnStateChanged (); }
		public void PerformStart () { if (State == ActivityState.Initialized) PerformCreate (null); if (State != ActivityState.Created) return; State = ActivityState.Started; OnStart (); OnStateChanged (); }
		public void PerformResume () { if (State < ActivityState.Started) PerformStart (); if (State != ActivityState.Started) return; State = ActivityState.Resumed; OnResume (); OnStateChanged (); }
		public void PerformPause () { if (State != ActivityState.Resumed) return; State = ActivityState.Started; OnPause (); OnStateChanged (); }
		public void PerformStop () { PerformPause (); if (State != ActivityState.Started) return; State = ActivityState.Created; OnStop (); OnStateChanged (); }
		public void PerformDestroy () { PerformStop (); if (State == ActivityState.Destroyed) return; State = ActivityState.Destroyed; OnStateChanged (); OnDestroy (); content.DetachFromWindow (); }

		/// <summary>Lets fragments follow the activity's state.</summary>
		protected virtual void OnStateChanged () { }

		/// <summary>The result of an activity this one started for a result.</summary>
		public virtual void DeliverResult (int requestCode, Result resultCode, Intent data) => OnActivityResult (requestCode, resultCode, data);

		public PermissionRequest PendingPermissionRequest { get; private set; }

		public void RequestPermissions (string [] permissions, int requestCode)
			=> PendingPermissionRequest = new PermissionRequest (permissions, requestCode, r => OnRequestPermissionsResult (requestCode, permissions, r));

		internal void RequestPermissions (string [] permissions, int requestCode, Action<Permission []> answer)
			=> PendingPermissionRequest = new PermissionRequest (permissions, requestCode, answer);

		/// <summary>The user answers the system permission dialog.</summary>
		public void AnswerPermissionRequest (bool grant)
		{
			var r = PendingPermissionRequest ?? throw new InvalidOperationException ("No permission request is showing");
			PendingPermissionRequest = null;
			lock (PackageManager.GrantedPermissions)
				foreach (var p in r.Permissions) {
					if (grant) PackageManager.GrantedPermissions.Add (p); else PackageManager.GrantedPermissions.Remove (p);
					if (!grant) DeniedOnce.Add (p);
				}
			r.Answer (r.Permissions.Select (p => grant ? Permission.Granted : Permission.Denied).ToArray ());
		}

		internal static readonly HashSet<string> DeniedOnce = new HashSet<string> ();

		public sealed class PermissionRequest
		{
			internal PermissionRequest (string [] permissions, int requestCode, Action<Permission []> answer) { Permissions = permissions; RequestCode = requestCode; Answer = answer; }
			public string [] Permissions { get; }
			public int RequestCode { get; }
			internal Action<Permission []> Answer { get; }
		}
	}

	public class Service : ContextWrapper
	{
		public virtual void OnCreate () { }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
		public string Name { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string [] actions) { Actions = actions; }
		public string [] Actions { get; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public bool Exported { get; set; }
	}
}
