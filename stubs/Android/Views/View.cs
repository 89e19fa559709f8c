// Stands in for Android.Views.View and ViewGroup: a view tree whose nodes keep their state, raise their events and notify property changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public interface IViewParent : Android.Runtime.IJavaObject
	{
		IViewParent Parent { get; }
		void RequestDisallowInterceptTouchEvent (bool disallowIntercept);
	}

	public class View : Java.Lang.Object, INotifyPropertyChanged
	{
		public const int NoId = -1;

		int id = NoId;
		ViewStates visibility;
		bool enabled = true, clickable, focused;
		float alpha = 1, rotation;
		Drawable background;
		ViewGroup.LayoutParams layoutParameters;
		ViewTreeObserver observer;

		public View (Context context) { Context = context; }
		protected View (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>Inflated from layout XML: takes the common android: attributes.</summary>
		public View (Context context, IAttributeSet attrs) : this (context)
		{
			// Only id, visibility, enabled and clickable are read from XML here; Android's View
			// also applies padding, background, alpha, focusability and other attributes.
			if (attrs == null)
				return;
			Attributes = attrs;
			var a = Attr (attrs, "id");
			if (a != null)
				Id = ResourceTable.IdOf ("id", a.Substring (a.IndexOf ('/') + 1));
			Visibility = Attr (attrs, "visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
			Enabled = Attr (attrs, "enabled") != "false";
			Clickable = Attr (attrs, "clickable") == "true";
		}

		/// <summary>
		/// defStyleAttr is ignored, so no theme style is applied as it would be on Android.
		/// </summary>
		public View (Context context, IAttributeSet attrs, int defStyleAttr) : this (context, attrs) { }

		/// <summary>An android: attribute of the element the view was inflated from, with @string/ references resolved.</summary>
		protected static string Attr (IAttributeSet attrs, string name)
		{
			var v = attrs?.GetAttributeValue (ResourceTable.AndroidNamespace, name);
			// Only @string/ references are resolved; any other reference, such as @dimen/ or
			// @color/, comes back as its raw text, where Android resolves it.
			if (v != null && v.StartsWith ("@string/"))
				v = ResourceTable.Value<string> (ResourceTable.IdOf ("string", v.Substring (8)), "string");
			return v;
		}

		public IAttributeSet Attributes { get; }

		public event PropertyChangedEventHandler PropertyChanged;

		protected void Set<T> (ref T field, T value, [CallerMemberName] string name = null)
		{
			if (EqualityComparer<T>.Default.Equals (field, value))
				return;
			field = value;
			RaisePropertyChanged (name);
		}

		protected void RaisePropertyChanged (string name) => PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (name));

		public Context Context { get; }
		public int Id { get => id; set => Set (ref id, value); }
		public virtual ViewStates Visibility { get => visibility; set => Set (ref visibility, value); }
		public virtual bool Enabled { get => enabled; set => Set (ref enabled, value); }
		public bool Clickable { get => clickable; set => Set (ref clickable, value); }
		public float Alpha { get => alpha; set => Set (ref alpha, value); }
		public float Rotation { get => rotation; set => Set (ref rotation, value); }
		public Drawable Background { get => background; set => Set (ref background, value); }
		public ColorStateList BackgroundTintList { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get => layoutParameters; set => Set (ref layoutParameters, value); }
		public object Tag { get; set; }
		public bool IsFocused => focused;

		public IViewParent Parent { get; internal set; }
		public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
		public ViewTreeObserver ViewTreeObserver => RootView == this ? observer ??= new ViewTreeObserver () : RootView.ViewTreeObserver;
		public Android.OS.IBinder WindowToken => IsAttachedToWindow ? RootView.windowToken : null;
		Android.OS.IBinder windowToken;

		/// <summary>Shown in a window: the root view of an activity or dialog.</summary>
		public bool IsAttachedToWindow => RootView.windowToken != null;
		internal void AttachToWindow () => windowToken = new Android.OS.Binder ();
		internal void DetachFromWindow () => windowToken = null;

		/// <summary>Shown on screen: it and all its parents are visible and it is in a window.</summary>
		public bool IsShown => Visibility == ViewStates.Visible && (Parent is View p ? p.IsShown : IsAttachedToWindow);

		public int Width { get; private set; }
		public int Height { get; private set; }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }

		public void SetPadding (int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public void SetBackgroundColor (Android.Graphics.Color color) => Background = new ColorDrawable (color);
		public void SetBackgroundResource (int resid) => Background = Context.Resources.GetDrawable (resid, null);

		public event EventHandler Click;
		public event EventHandler<TouchEventArgs> Touch;

		/// <summary>A tap: raises Click when the view is enabled.</summary>
		public virtual bool PerformClick ()
		{
			// A disabled view gets no Click here; Android's performClick calls the click listener
			// even when the view is disabled, since the enabled check sits in touch handling.
			if (!Enabled || Click == null)
				return false;
			Click (this, EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Any Up on an enabled view performs a click, with no earlier Down and whatever Clickable
		/// says. A ViewGroup does not route the event to its children either, unlike Android.
		/// </summary>
		public virtual bool DispatchTouchEvent (MotionEvent e)
		{
			var args = new TouchEventArgs (false, e);
			if (Enabled)
				Touch?.Invoke (this, args);
			if (!args.Handled && e.Action == MotionEventActions.Up && Enabled)
				return PerformClick ();
			return args.Handled;
		}

		/// <summary>
		/// Focus always succeeds and other views keep theirs, so several views can report IsFocused
		/// at once; Android moves focus and refuses views that cannot take it.
		/// </summary>
		public bool RequestFocus () { focused = true; return true; }
		public void ClearFocus () => focused = false;

		public void Measure (int widthMeasureSpec, int heightMeasureSpec) => OnMeasure (widthMeasureSpec, heightMeasureSpec);

		/// <summary>
		/// The size from the spec is taken whatever its mode, where Android's default measures
		/// against the suggested minimum size.
		/// </summary>
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec)
			=> SetMeasuredDimension (MeasureSpec.GetSize (widthMeasureSpec), MeasureSpec.GetSize (heightMeasureSpec));

		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

		/// <summary>Gives the view its size (the stand-in has no layout engine: the host or a test lays views out).</summary>
		public void Layout (int l, int t, int r, int b)
		{
			// Only Width and Height are set, with no onLayout pass for children, and global layout
			// listeners are notified on every call rather than once per layout pass.
			int ow = Width, oh = Height;
			Width = r - l;
			Height = b - t;
			if (ow != Width || oh != Height)
				OnSizeChanged (Width, Height, ow, oh);
			RootView.ViewTreeObserver.DispatchOnGlobalLayout ();
		}

		protected virtual void OnSizeChanged (int w, int h, int oldw, int oldh) { }

		public Animation Animation { get; private set; }

		/// <summary>Runs an animation; the stand-in has no frames, so it starts and ends at once.</summary>
		public void StartAnimation (Animation animation)
		{
			Animation = animation;
			animation.Run (this);
		}

		public virtual View FindViewById (int id) => id == Id ? this : null;
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);

		public override string ToString () => $"{GetType ().Name}#{(ResourceTable.NameOf (Id) is (_, string n) ? n : Id.ToString ())}";

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public static class MeasureSpec
		{
			const int ModeShift = 30, ModeMask = 3 << ModeShift;
			public static int MakeMeasureSpec (int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int) mode & ModeMask);
			public static int GetSize (int measureSpec) => measureSpec & ~ModeMask;
			public static MeasureSpecMode GetMode (int measureSpec) => (MeasureSpecMode) (measureSpec & ModeMask);
		}
	}

	public enum MeasureSpecMode { Unspecified = 0, Exactly = 1 << 30, AtMost = 2 << 30 }

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View> ();

		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs) { }

		public int ChildCount => children.Count;
		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;
		public IReadOnlyList<View> Children => children;

		public virtual void AddView (View child) => AddView (child, -1);
		public virtual void AddView (View child, LayoutParams lp) { child.LayoutParameters = lp; AddView (child); }
		public virtual void AddView (View child, int index)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			children.Insert (index < 0 ? children.Count : index, child);
			child.Parent = this;
		}

		public virtual void RemoveView (View view)
		{
			if (children.Remove (view))
				view.Parent = null;
		}

		public virtual void RemoveAllViews ()
		{
			foreach (var c in children)
				c.Parent = null;
			children.Clear ();
		}

		public override View FindViewById (int id)
		{
			if (id == Id)
				return this;
			foreach (var c in children)
				if (c.FindViewById (id) is View found)
					return found;
			return null;
		}

		public bool DisallowIntercept { get; private set; }
		public void RequestDisallowInterceptTouchEvent (bool disallowIntercept)
		{
			DisallowIntercept = disallowIntercept;
			(Parent as IViewParent)?.RequestDisallowInterceptTouchEvent (disallowIntercept);
		}

		/// <summary>All views below this one, depth first.</summary>
		public IEnumerable<View> Descendants ()
		{
			foreach (var c in children) {
				yield return c;
				if (c is ViewGroup g)
					foreach (var d in g.Descendants ())
						yield return d;
			}
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
		}
	}

	[Flags]
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, MaskAction = 255 }

	public sealed class MotionEvent : Java.Lang.Object
	{
		MotionEvent (MotionEventActions action, float x, float y) { Action = action; RawX = x; RawY = y; }
		/// <summary>
		/// downTime, eventTime and metaState are ignored, and GetX and GetY return the raw screen
		/// coordinates instead of coordinates relative to the view.
		/// </summary>
		public static MotionEvent Obtain (long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent (action, x, y);
		public MotionEventActions Action { get; }
		public float RawX { get; }
		public float RawY { get; }
		public float GetX () => RawX;
		public float GetY () => RawY;
	}

	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		readonly List<IOnGlobalLayoutListener> layoutListeners = new List<IOnGlobalLayoutListener> ();

		public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject
		{
			void OnGlobalLayout ();
		}

		public void AddOnGlobalLayoutListener (IOnGlobalLayoutListener listener) => layoutListeners.Add (listener);
		public void RemoveGlobalOnLayoutListener (IOnGlobalLayoutListener listener) => layoutListeners.Remove (listener);
		public void RemoveOnGlobalLayoutListener (IOnGlobalLayoutListener listener) => layoutListeners.Remove (listener);

		public void DispatchOnGlobalLayout ()
		{
			foreach (var l in layoutListeners.ToList ())
				l.OnGlobalLayout ();
		}
	}
}
