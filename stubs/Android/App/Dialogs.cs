// Stands in for Android.App's dialogs (AlertDialog, DatePickerDialog, TimePickerDialog): shown dialogs are listed and the host answers them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public class Dialog : Java.Lang.Object
	{
		static readonly List<Dialog> showing = new List<Dialog> ();

		public Dialog (Context context) { Context = context; }

		public Context Context { get; }
		public bool Cancelable { get; set; } = true;
		public bool IsShowing { get; private set; }

		/// <summary>Dialogs on screen, oldest first.</summary>
		public static IReadOnlyList<Dialog> Showing { get { lock (showing) return showing.ToArray (); } }

		public virtual void Show ()
		{
			lock (showing) if (!IsShowing) { showing.Add (this); IsShowing = true; }
		}

		public virtual void Dismiss ()
		{
			lock (showing) { showing.Remove (this); IsShowing = false; }
		}

		/// <summary>The user presses back or taps outside: only a cancelable dialog goes away.</summary>
		public bool Cancel ()
		{
			// Here Cancel refuses when Cancelable is false, whereas Android's Dialog.cancel()
			// always dismisses the dialog and setCancelable only limits back presses and outside
			// taps.
			if (!Cancelable)
				return false;
			Dismiss ();
			return true;
		}
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)> ();

		protected internal AlertDialog (Context context) : base (context) { }

		public string Title { get; private set; }
		public string Message { get; private set; }
		public View View { get; internal set; }

		public void SetTitle (string title) => Title = title;
		public void SetMessage (string message) => Message = message;
		public void SetView (View view) => View = view;
		public void SetButton (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (DialogButtonType.Positive, text, handler);
		public void SetButton2 (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (DialogButtonType.Negative, text, handler);
		public void SetButton3 (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (DialogButtonType.Neutral, text, handler);
		public void SetButton (DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) => buttons [which] = (text, handler);

		public string ButtonText (DialogButtonType which) => buttons.TryGetValue (which, out var b) ? b.text : null;

		/// <summary>The user taps a button: the dialog closes and the button's handler runs.</summary>
		public void Click (DialogButtonType which)
		{
			if (!IsShowing || !buttons.TryGetValue (which, out var b))
				throw new InvalidOperationException ($"The dialog '{Title}' shows no {which} button");
			Dismiss ();
			b.handler?.Invoke (this, new DialogClickEventArgs ((int) which));
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder (Context context) { dialog = new AlertDialog (context); }
			/// <summary>
			/// Each call returns the same dialog made in the constructor, whereas Android's
			/// AlertDialog.Builder.create() builds a new dialog every time.
			/// </summary>
			public AlertDialog Create () => dialog;
		}
	}

	public class DatePickerDialog : AlertDialog
	{
		public interface IOnDateSetListener : Android.Runtime.IJavaObject
		{
			void OnDateSet (DatePicker view, int year, int month, int dayOfMonth);
		}

		public DatePickerDialog (Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base (context)
		{
			DatePicker = new DatePicker (context) { Year = year, Month = month, DayOfMonth = dayOfMonth };
			SetButton (DialogButtonType.Positive, "OK", (s, e) => listener?.OnDateSet (DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
			SetButton (DialogButtonType.Negative, "Cancel", null);
		}

		public DatePicker DatePicker { get; }

		/// <summary>The user picks a date (month counted from 0, as on Android).</summary>
		public void UpdateDate (int year, int month, int dayOfMonth) { DatePicker.Year = year; DatePicker.Month = month; DatePicker.DayOfMonth = dayOfMonth; }
	}

	public class TimePickerDialog : AlertDialog
	{
		public interface IOnTimeSetListener : Android.Runtime.IJavaObject
		{
			void OnTimeSet (TimePicker view, int hourOfDay, int minute);
		}

		readonly TimePicker picker;

		public TimePickerDialog (Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base (context)
		{
			picker = new TimePicker (context) { Hour = hourOfDay, Minute = minute };
			Is24HourView = is24HourView;
			SetButton (DialogButtonType.Positive, "OK", (s, e) => listener?.OnTimeSet (picker, picker.Hour, picker.Minute));
			SetButton (DialogButtonType.Negative, "Cancel", null);
		}

		public bool Is24HourView { get; }

		/// <summary>The user picks a time.</summary>
		public void UpdateTime (int hourOfDay, int minute) { picker.Hour = hourOfDay; picker.Minute = minute; }
	}
}

namespace Android.Content
{
	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}
}
