// Stands in for Android.Views' window manager and display, and the input method manager (soft keyboard).
using System;
using Android.OS;
using Android.Util;

namespace Android.Views
{
	public interface IWindowManager : Android.Runtime.IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	public class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display ();
	}

	public class Display : Java.Lang.Object
	{
		/// <summary>
		/// Only width, height and density are copied; ScaledDensity and the other fields Android
		/// fills stay unchanged in outMetrics.
		/// </summary>
		public void GetMetrics (DisplayMetrics outMetrics)
		{
			var m = Android.Content.Res.Resources.System.DisplayMetrics;
			outMetrics.WidthPixels = m.WidthPixels;
			outMetrics.HeightPixels = m.HeightPixels;
			outMetrics.Density = m.Density;
		}
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		/// <summary>Whether the soft keyboard is showing.</summary>
		public bool SoftInputShown { get; set; }
		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags)
		{
			bool was = SoftInputShown;
			SoftInputShown = false;
			return was;
		}
	}
}

namespace Android.OS
{
	public interface IBinder : Android.Runtime.IJavaObject { }

	public class Binder : Java.Lang.Object, IBinder { }
}
