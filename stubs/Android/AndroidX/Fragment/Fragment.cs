// Stands in for AndroidX.Fragment.App (Fragment, DialogFragment, FragmentActivity, FragmentManager): fragments follow their activity's lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
	public class Fragment : Java.Lang.Object
	{
		internal enum Stage { Initializing, Created, ViewCreated, Started, Resumed }

		View view;
		internal Stage stage;
		bool menuVisible = true;

		public Fragment () { }
		public Fragment (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }

		public Bundle Arguments { get; set; }
		public FragmentActivity Activity { get; internal set; }
		public Context Context => Activity;
		public FragmentManager FragmentManager { get; internal set; }
		public FragmentManager ParentFragmentManager => FragmentManager ?? throw new Java.Lang.IllegalStateException ($"Fragment {this} not associated with a fragment manager.");
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public bool RetainInstance { get; set; }
		public bool HasOptionsMenu { get; set; }
		public bool IsMenuVisible => menuVisible;
		public bool IsAdded => Activity != null;
		public bool IsResumed => stage == Stage.Resumed;
		public bool IsVisible => IsAdded && View != null && View.IsShown;
		public virtual View View => view;
		public LayoutInflater LayoutInflater => LayoutInflater.From (RequireContext ());
		public Resources Resources => RequireContext ().Resources;
		public Context RequireContext () => Context ?? throw new Java.Lang.IllegalStateException ($"Fragment {this} not attached to a context.");
		public FragmentActivity RequireActivity () => Activity ?? throw new Java.Lang.IllegalStateException ($"Fragment {this} not attached to an activity.");

		/// <summary>
		/// Only stores the flag, as setting HasOptionsMenu does. In AndroidX, changing either on an
		/// added fragment also rebuilds the options menu; here the menu changes only when
		/// InvalidateOptionsMenu next runs.
		/// </summary>
		public virtual void SetMenuVisibility (bool menuVisible) => this.menuVisible = menuVisible;

		public virtual void OnAttach (Context context) { }
		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated (View view, Bundle savedInstanceState) { }
		public virtual void OnStart () { }
		public virtual void OnResume () { }
		public virtual void OnPause () { }
		public virtual void OnStop () { }
		public virtual void OnDestroyView () { }
		public virtual void OnDestroy () { }
		public virtual void OnDetach () { }
		public virtual void OnSaveInstanceState (Bundle outState) { }
		public virtual void OnActivityResult (int requestCode, int resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults) { }
		public virtual void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected (IMenuItem item) => false;

		public void StartActivity (Intent intent) => RequireContext ().StartActivity (intent);

		public void StartActivityForResult (Intent intent, int requestCode)
		{
			RequireActivity ().StartActivityForResult (intent, requestCode, this);
		}

		public void RequestPermissions (string [] permissions, int requestCode)
			=> RequireActivity ().RequestPermissions (permissions, requestCode, r => OnRequestPermissionsResult (requestCode, permissions, r));

		/// <summary>Moves the fragment up or down its lifecycle to the given stage.</summary>
		internal void MoveTo (Stage target, ViewGroup container, Bundle savedState)
		{
			while (stage < target) {
				switch (stage) {
				case Stage.Initializing:
					OnAttach (Activity);
					OnCreate (savedState);
					stage = Stage.Created;
					break;
				case Stage.Created:
					view = OnCreateView (LayoutInflater, container, savedState);
					if (view != null) {
						if (container != null)
							container.AddView (view);
						else
							view.AttachToWindow ();
						OnViewCreated (view, savedState);
					}
					stage = Stage.ViewCreated;
					break;
				case Stage.ViewCreated:
					OnStart ();
					stage = Stage.Started;
					break;
				case Stage.Started:
					OnResume ();
					stage = Stage.Resumed;
					Activity.InvalidateOptionsMenu ();
					break;
				}
			}
			while (stage > target) {
				switch (stage) {
				case Stage.Resumed:
					OnPause ();
					stage = Stage.Started;
					break;
				case Stage.Started:
					OnStop ();
					stage = Stage.ViewCreated;
					break;
				case Stage.ViewCreated:
					if (view != null) {
						OnDestroyView ();
						(view.Parent as ViewGroup)?.RemoveView (view);
						view.DetachFromWindow ();
						view = null;
					}
					stage = Stage.Created;
					break;
				case Stage.Created:
					OnDestroy ();
					OnDetach ();
					stage = Stage.Initializing;
					break;
				}
			}
		}
	}

	public class DialogFragment : Fragment
	{
		/// <summary>
		/// Only stored here, since the stub creates no dialog; in AndroidX it sets whether the
		/// dialog can be cancelled.
		/// </summary>
		public bool Cancelable { get; set; } = true;
		public bool ShowsDialog { get; private set; }

		public void Show (FragmentManager manager, string tag)
		{
			ShowsDialog = true;
			// Adds the fragment with container id 0, so its view is attached to the window
			// directly. AndroidX instead shows the view inside a Dialog that it creates.
			manager.BeginTransaction ().Add (this, tag).Commit ();
		}

		public void Dismiss () => FragmentManager?.BeginTransaction ().Remove (this).Commit ();
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Action> ops = new List<Action> ();

		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		public FragmentTransaction Add (Fragment fragment, string tag) => Add (0, fragment, tag);
		public FragmentTransaction Add (int containerViewId, Fragment fragment) => Add (containerViewId, fragment, null);
		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag) { ops.Add (() => manager.AddFragment (containerViewId, fragment, tag)); return this; }
		public FragmentTransaction Remove (Fragment fragment) { ops.Add (() => manager.RemoveFragment (fragment)); return this; }

		public FragmentTransaction Replace (int containerViewId, Fragment fragment, string tag = null)
		{
			ops.Add (() => {
				foreach (var f in manager.Fragments.Where (f => f.Id == containerViewId).ToList ())
					manager.RemoveFragment (f);
				manager.AddFragment (containerViewId, fragment, tag);
			});
			return this;
		}

		/// <summary>Runs the transaction now (the stand-in has no main-thread queue to post it to).</summary>
		public int Commit () { foreach (var op in ops) op (); ops.Clear (); return 0; }
		public void CommitNow () => Commit ();
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity host;
		readonly List<Fragment> fragments = new List<Fragment> ();

		internal FragmentManager (FragmentActivity host) { this.host = host; }

		public IList<Fragment> Fragments => fragments.ToList ();

		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);
		public Fragment FindFragmentByTag (string tag) => fragments.LastOrDefault (f => f.Tag == tag);
		public Fragment FindFragmentById (int id) => fragments.LastOrDefault (f => f.Id == id);

		internal void AddFragment (int containerViewId, Fragment fragment, string tag)
		{
			if (fragment.FragmentManager != null)
				throw new Java.Lang.IllegalStateException ($"Fragment already added: {fragment}");
			fragment.Activity = host;
			fragment.FragmentManager = this;
			fragment.Id = containerViewId;
			fragment.Tag = tag;
			fragments.Add (fragment);
			fragment.MoveTo (host.FragmentStage, Container (fragment), null);
		}

		internal void RemoveFragment (Fragment fragment)
		{
			if (!fragments.Remove (fragment))
				return;
			fragment.MoveTo (Fragment.Stage.Initializing, null, null);
			fragment.Activity = null;
			fragment.FragmentManager = null;
		}

		internal void MoveAll (Fragment.Stage stage)
		{
			foreach (var f in fragments.ToList ())
				f.MoveTo (stage, Container (f), null);
		}

		ViewGroup Container (Fragment f)
			=> f.Id == 0 ? null : host.FindViewById (f.Id) as ViewGroup ?? throw new ArgumentException ($"No view found for id 0x{f.Id:x} for fragment {f}");
	}

	public class FragmentActivity : Activity
	{
		readonly Menu menu;
		readonly Dictionary<int, Fragment> resultTargets = new Dictionary<int, Fragment> ();

		public FragmentActivity () { SupportFragmentManager = new FragmentManager (this); menu = new Menu (this); }

		public FragmentManager SupportFragmentManager { get; }

		/// <summary>The options menu as the visible fragments made it.</summary>
		public IMenu OptionsMenu => menu;

		internal Fragment.Stage FragmentStage => State switch {
			ActivityState.Created => Fragment.Stage.ViewCreated,
			ActivityState.Started => Fragment.Stage.Started,
			ActivityState.Resumed => Fragment.Stage.Resumed,
			_ => Fragment.Stage.Initializing,
		};

		protected override void OnStateChanged () => SupportFragmentManager.MoveAll (FragmentStage);

		public void InvalidateOptionsMenu ()
		{
			menu.Clear ();
			foreach (var f in SupportFragmentManager.Fragments.Where (f => f.HasOptionsMenu && f.IsMenuVisible && f.View != null))
				f.OnCreateOptionsMenu (menu, MenuInflater);
		}

		/// <summary>The user taps a menu item: the fragments are asked in turn until one handles it.</summary>
		public bool SelectMenuItem (int itemId)
		{
			var item = menu.FindItem (itemId) ?? throw new ArgumentException ($"No menu item 0x{itemId:x}");
			return SupportFragmentManager.Fragments.Any (f => f.HasOptionsMenu && f.IsMenuVisible && f.OnOptionsItemSelected (item));
		}

		internal void StartActivityForResult (Intent intent, int requestCode, Fragment target)
		{
			resultTargets [requestCode] = target;
			StartActivity (intent);
		}

		public override void DeliverResult (int requestCode, Result resultCode, Intent data)
		{
			if (resultTargets.Remove (requestCode, out var f))
				f.OnActivityResult (requestCode, (int) resultCode, data);
			else
				base.DeliverResult (requestCode, resultCode, data);
		}
	}
}
