// Stands in for Google.Android.Material.Snackbar: one snackbar shows at a time; it is dismissed by its action, a newer one, the host or its timeout.
using System;
using System.Threading;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Snackbar
{
	public class Snackbar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2;
		public const int LengthShort = -1;
		public const int LengthLong = 0;

		static Snackbar current;
		readonly int duration;
		Action<View> action;
		Callback callback;
		Timer timer;

		Snackbar (View parent, Java.Lang.ICharSequence text, int duration)
		{
			Text = text?.ToString ();
			this.duration = duration;
			// Only a TextView; the Material snackbar view is a layout holding a message and an
			// action button.
			View = new TextView (parent.Context) { Text = Text };
		}

		public static Snackbar Make (View view, Java.Lang.ICharSequence text, int duration)
			=> new Snackbar (view ?? throw new ArgumentException ("No suitable parent found from the given view."), text, duration);
		public static Snackbar Make (View view, string text, int duration) => Make (view, new Java.Lang.String (text), duration);

		/// <summary>The snackbar now on screen, if any.</summary>
		public static Snackbar Current => current;

		public string Text { get; }
		public string ActionText { get; private set; }
		public View View { get; }
		public bool IsShown => current == this;

		public Snackbar SetAction (string text, Action<View> clickHandler) { ActionText = text; action = clickHandler; return this; }
		public Snackbar SetCallback (Callback callback) { this.callback = callback; return this; }

		public void Show ()
		{
			Interlocked.Exchange (ref current, this)?.Dismiss (Callback.DismissEventConsecutive);
			// OnShown runs at once, and the timeout runs on a thread-pool timer; Material calls
			// back on the main thread after its animations.
			callback?.OnShown (this);
			int ms = duration == LengthShort ? 1500 : duration == LengthLong ? 2750 : duration;
			if (duration != LengthIndefinite)
				timer = new Timer (_ => Dismiss (Callback.DismissEventTimeout), null, ms, Timeout.Infinite);
		}

		/// <summary>The user taps the action: it runs and the snackbar goes away.</summary>
		public void PerformAction ()
		{
			if (action == null)
				throw new InvalidOperationException ("The snackbar has no action");
			action (View);
			Dismiss (Callback.DismissEventAction);
		}

		public void Dismiss () => Dismiss (Callback.DismissEventManual);

		void Dismiss (int evt)
		{
			if (Interlocked.CompareExchange (ref current, null, this) != this && evt != Callback.DismissEventConsecutive)
				return;
			timer?.Dispose ();
			callback?.OnDismissed (this, evt);
		}

		public class Callback : Java.Lang.Object
		{
			public const int DismissEventSwipe = 0;
			public const int DismissEventAction = 1;
			public const int DismissEventTimeout = 2;
			public const int DismissEventManual = 3;
			public const int DismissEventConsecutive = 4;

			public virtual void OnShown (Snackbar sb) { }
			public virtual void OnDismissed (Snackbar transientBottomBar, int e) { }
		}
	}
}
