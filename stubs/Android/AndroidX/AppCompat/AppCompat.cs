// Stands in for AndroidX.AppCompat (AlertDialog and its Builder, ActionBar, AppCompatActivity, AppCompat widgets) and AndroidX.CardView.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace AndroidX.AppCompat.App
{
	public class AlertDialog : Android.App.AlertDialog
	{
		protected internal AlertDialog (Context context) : base (context) { }

		public new class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;

			public Builder (Context context) { dialog = new AlertDialog (context); }

			public Builder SetTitle (string title) { dialog.SetTitle (title); return this; }
			public Builder SetMessage (string message) { dialog.SetMessage (message); return this; }
			public Builder SetView (Android.Views.View view) { dialog.SetView (view); return this; }
			public Builder SetCancelable (bool cancelable) { dialog.Cancelable = cancelable; return this; }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (Android.App.DialogButtonType.Positive, text, handler); return this; }
			public Builder SetPositiveButton (Java.Lang.ICharSequence text, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton (text?.ToString (), handler);
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (Android.App.DialogButtonType.Negative, text, handler); return this; }
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton (Android.App.DialogButtonType.Neutral, text, handler); return this; }
			/// <summary>
			/// Returns the one dialog the builder made in its constructor, so calling Create twice
			/// gives the same object; AndroidX builds a new dialog on each call.
			/// </summary>
			public AlertDialog Create () => dialog;
			public AlertDialog Show () { dialog.Show (); return dialog; }
		}
	}

	public class ActionBar : Java.Lang.Object
	{
		public bool DisplayHomeAsUpEnabled { get; private set; }
		public Drawable HomeAsUpIndicator { get; private set; }
		public string Title { get; set; }
		public void SetDisplayHomeAsUpEnabled (bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
		public void SetHomeAsUpIndicator (Drawable indicator) => HomeAsUpIndicator = indicator;
	}

	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
		/// <summary>
		/// Never null in this stub; in AndroidX this is null when the activity's theme has no
		/// action bar.
		/// </summary>
		public ActionBar SupportActionBar { get; } = new ActionBar ();
		protected override void OnTitleChanged (string title) => SupportActionBar.Title = title;
	}
}

namespace AndroidX.AppCompat.Widget
{
	public class AppCompatButton : Android.Widget.Button
	{
		public AppCompatButton (Context context) : base (context) { }
		public AppCompatButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class AppCompatImageButton : Android.Widget.ImageButton
	{
		public AppCompatImageButton (Context context) : base (context) { }
		public AppCompatImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}
}

namespace AndroidX.CardView.Widget
{
	public class CardView : Android.Widget.FrameLayout
	{
		public CardView (Context context) : base (context) { }
		public CardView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public float Radius { get; set; }
	}
}
