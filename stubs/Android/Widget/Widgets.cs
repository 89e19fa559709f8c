// Stands in for Android.Widget's views (text, buttons, images, layouts, progress, spinner): state kept, changes notified, events raised.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		ICharSequence text = new Java.Lang.String ("");
		ColorStateList textColors;
		PaintFlags paintFlags;

		public TextView (Context context) : base (context) { }
		protected TextView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			if (Attr (attrs, "text") is string t)
				Text = t;
			Hint = Attr (attrs, "hint");
		}
		public TextView (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs) { }

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		public string Text
		{
			get => text.ToString ();
			set => TextFormatted = new Java.Lang.String (value);
		}

		public ICharSequence TextFormatted
		{
			get => text;
			set {
				var before = text;
				text = value ?? new Java.Lang.String ("");
				OnTextChanged (text, 0, before.Length (), text.Length ());
				OnPropertyChanged (nameof (Text));
				OnPropertyChanged (nameof (TextFormatted));
			}
		}

		public void SetText (string value, BufferType type) => Text = value;
		public void SetText (ICharSequence value, BufferType type) => TextFormatted = value;

		public string Hint { get; set; }
		public ColorStateList TextColors => textColors;
		public void SetTextColor (Color color) => textColors = ColorStateList.ValueOf (color);
		public void SetTextColor (ColorStateList colors) => textColors = colors;
		public float TextSize { get => Paint.TextSize; set => Paint.TextSize = value; }
		/// <summary>
		/// The unit is ignored and the size is stored as given; Android converts sp or dip to
		/// pixels with the display metrics.
		/// </summary>
		public void SetTextSize (ComplexUnitType unit, float size) => Paint.TextSize = size;
		public TextPaint Paint { get; } = new TextPaint (PaintFlags.AntiAlias);
		public PaintFlags PaintFlags { get => paintFlags; set { paintFlags = value; Paint.Flags = value; } }
		public IMovementMethod MovementMethod { get; set; }
		public bool SingleLine { get; private set; }
		public void SetSingleLine (bool singleLine) => SingleLine = singleLine;
		/// <summary>
		/// These equal the plain padding here; Android adds the compound drawables' sizes and
		/// drawable padding.
		/// </summary>
		public int CompoundPaddingLeft => PaddingLeft;
		public int CompoundPaddingTop => PaddingTop;
		public int CompoundPaddingRight => PaddingRight;
		public int CompoundPaddingBottom => PaddingBottom;

		protected virtual void OnTextChanged (ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

		void OnPropertyChanged (string name) => RaisePropertyChanged (name);

		/// <summary>A tap on a span of the text (such as a link).</summary>
		public bool TapSpan (int index)
		{
			if (text is ISpanned spanned)
				foreach (var span in spanned.GetSpans (index, index + 1))
					if (span is Android.Text.Style.ClickableSpan c) {
						c.OnClick (this);
						return true;
					}
			return false;
		}
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { Clickable = true; }
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { Clickable = true; }
		/// <summary>
		/// defStyleAttr is ignored, as in the other widget constructors that take it.
		/// </summary>
		public Button (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs) { Clickable = true; }
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public EditText (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs) { }

		/// <summary>The user types: the text changes as if entered on the keyboard.</summary>
		public void Type (string value) { RequestFocus (); Text = value; }
	}

	public class CompoundButton : Button
	{
		bool isChecked;

		public CompoundButton (Context context) : base (context) { }
		public CompoundButton (Context context, IAttributeSet attrs) : base (context, attrs) { isChecked = Attr (attrs, "checked") == "true"; }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public bool Checked
		{
			get => isChecked;
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				RaisePropertyChanged (nameof (Checked));
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
			}
		}

		public void Toggle () => Checked = !Checked;

		/// <summary>A tap toggles the button, then raises Click.</summary>
		public override bool PerformClick ()
		{
			// A disabled button neither toggles nor raises Click and returns false. Android's
			// CompoundButton toggles and returns the result of View.performClick.
			if (!Enabled)
				return false;
			Toggle ();
			base.PerformClick ();
			return true;
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox (Context context) : base (context) { }
		public CheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class Switch : CompoundButton
	{
		public Switch (Context context) : base (context) { }
		public Switch (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class ImageView : View
	{
		Drawable drawable;

		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			var src = Attr (attrs, "src");
			if (src != null && src.StartsWith ("@drawable/"))
				SetImageResource (ResourceTable.IdOf ("drawable", src.Substring (10)));
		}
		public ImageView (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs) { }

		public Drawable Drawable => drawable;
		public ColorStateList ImageTintList { get; set; }
		public ColorFilter ColorFilter { get; private set; }
		public void SetImageDrawable (Drawable value) { drawable = value; RaisePropertyChanged (nameof (Drawable)); }
		public void SetImageResource (int resId) => SetImageDrawable (Context.Resources.GetDrawable (resId, null));
		public void SetColorFilter (Color color) => SetColorFilter (color, PorterDuff.Mode.SrcAtop);
		public void SetColorFilter (Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter (color, mode);
		public void SetColorFilter (ColorFilter filter) => ColorFilter = filter;
	}

	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { Clickable = true; }
		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { Clickable = true; }
		public ImageButton (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs) { Clickable = true; }
	}

	public class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
		/// <summary>
		/// Progress is not clamped to 0..Max here, whereas Android clamps it.
		/// </summary>
		public int Progress { get; set; }
		public int Max { get; set; } = 100;
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public LinearLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs) { }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public FrameLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView (Context context) : base (context) { }
		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public abstract int SelectedItemPosition { get; }

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public interface ISpinnerAdapter : Android.Runtime.IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
	}

	public class ArrayAdapter<T> : Java.Lang.Object, ISpinnerAdapter
	{
		readonly List<T> items;
		public ArrayAdapter (Context context, int resource, int textViewResourceId, T [] objects) { items = new List<T> (objects); Resource = resource; }
		public ArrayAdapter (Context context, int resource, IList<T> objects) { items = new List<T> (objects); Resource = resource; }
		public int Resource { get; }
		public int DropDownViewResource { get; private set; }
		public void SetDropDownViewResource (int resource) => DropDownViewResource = resource;
		public int Count => items.Count;
		public T this [int position] => items [position];
		/// <summary>
		/// The item is turned into a Java string of its ToString (null gives a string with null
		/// content), whereas Android's ArrayAdapter returns the item itself.
		/// </summary>
		Java.Lang.Object ISpinnerAdapter.GetItem (int position) => new Java.Lang.String (items [position]?.ToString ());
	}

	/// <summary>A drop-down: selecting (by code or by the user) raises ItemSelected, as Android does once laid out.</summary>
	public class Spinner : AdapterView
	{
		ISpinnerAdapter adapter;
		int selected = -1;

		public Spinner (Context context) : base (context) { }
		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public ISpinnerAdapter Adapter
		{
			get => adapter;
			set { adapter = value; if (adapter != null && adapter.Count > 0) SetSelection (selected < 0 ? 0 : System.Math.Min (selected, adapter.Count - 1)); }
		}

		public override int SelectedItemPosition => selected;
		public Java.Lang.Object SelectedItem => adapter == null || selected < 0 ? null : adapter.GetItem (selected);

		public void SetSelection (int position)
		{
			if (adapter == null) {
				selected = position;
				return;
			}
			if (position < 0 || position >= adapter.Count)
				return;
			bool changed = position != selected;
			selected = position;
			if (changed)
				ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, null, position, position));
		}
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker (Context context) : base (context) { }
		public long MinDate { get; set; }
		public long MaxDate { get; set; }
		/// <summary>
		/// The date starts at zero here, where Android's DatePicker starts on the current date.
		/// </summary>
		public int Year { get; internal set; }
		public int Month { get; internal set; }
		public int DayOfMonth { get; internal set; }
	}

	public class TimePicker : FrameLayout
	{
		public TimePicker (Context context) : base (context) { }
		/// <summary>
		/// The time starts at zero here, where Android's TimePicker starts at the current time.
		/// </summary>
		public int Hour { get; internal set; }
		public int Minute { get; internal set; }
	}
}
