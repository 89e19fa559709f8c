using System;
using Android.Views;

namespace Mobile.AndroidOS
{
	/// <summary>
	/// Raises SizeChanged whenever a global layout pass leaves the watched view with a different
	/// measured width or height. Start registers this object with the view's tree observer and Stop
	/// removes it, and they should be called in pairs. It also offers dp and pixel conversions.
	/// </summary>
	public class ViewSizeChangeMonitor : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
	{
		public class SizeChangedEventArgs : EventArgs
		{
			public int Width { get; private set; }
			public int Height { get; private set; }

			public SizeChangedEventArgs (int width, int height)
			{
				Width = width;
				Height = height;
			}
		}

		/// <summary>
		/// Both start at 0, so the first layout with a non-zero size raises the event, while a view
		/// that measures 0 by 0 raises nothing.
		/// </summary>
		private int _previousWidth;
		private int _previousHeight;
		private View _view;

		public ViewSizeChangeMonitor (View view)
		{
			_view = view;
		}

		public void Start ()
		{
			_view.ViewTreeObserver.AddOnGlobalLayoutListener(this);
		}

		public void Stop ()
		{
			_view.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
		}

		public void OnGlobalLayout ()
		{
			// The stored size is updated before the event is raised, so a handler that triggers
			// another layout at the same size does not fire again.
			if (_view.MeasuredWidth != _previousWidth || _view.MeasuredHeight != _previousHeight) {
				_previousWidth = _view.MeasuredWidth;
				_previousHeight = _view.MeasuredHeight;
				OnSizeChanged (_view.MeasuredWidth, _view.MeasuredHeight);
			}
		}

		public event EventHandler<SizeChangedEventArgs> SizeChanged;

		public void OnSizeChanged (int width, int height)
		{
			if (SizeChanged != null) {
				SizeChanged (this, new SizeChangedEventArgs (width, height));
			}
		}

		/// <summary>
		/// For example, 16 dp at density 2.0 gives 32 px; PixelsToDp reverses this, and a density
		/// of 0 divides by zero.
		/// </summary>
		public static float DpToPixels (float dp, float density)
		{
			return dp * density;
		}

		public static float PixelsToDp (float px, float density)
		{
			return px / density;
		}


	}
}
