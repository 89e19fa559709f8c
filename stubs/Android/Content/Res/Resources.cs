// Stands in for Android.Content.Res (Resources, Configuration, TypedArray, ColorStateList) over the app's resource table.
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
	public enum ScreenLayout
	{
		Undefined = 0, SizeUndefined = 0, SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 15,
		LongNo = 16, LongYes = 32, LongMask = 48,
	}

	public class Configuration : Java.Lang.Object
	{
		public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal | ScreenLayout.LongYes;
	}

	public class Resources : Java.Lang.Object
	{
		public static Resources System { get; } = new Resources ();

		public Configuration Configuration { get; } = new Configuration ();
		/// <summary>
		/// Fixed at 1080 by 1920 pixels; Android reports the device's actual display.
		/// </summary>
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920 };

		public int GetIdentifier (string name, string defType, string defPackage) => ResourceTable.Find (defType, name);

		public int GetDimensionPixelSize (int id) => (int) Math.Round (ResourceTable.Value<float> (id, "dimen"));
		public int GetColor (int id, Theme theme) => ResourceTable.Value<int> (id, "color");
		public ColorStateList GetColorStateList (int id, Theme theme) => ColorStateList.ValueOf (new Android.Graphics.Color (ResourceTable.SelectorColor (id) ?? GetColor (id, theme)));
		public Drawable GetDrawable (int id, Theme theme) => ResourceTable.NameOf (id) is (_, string name) ? new ResourceDrawable (id, name) : throw new NotFoundException ($"Resource ID #0x{id:x}");

		public sealed class Theme : Java.Lang.Object { }

		public class NotFoundException : Java.Lang.Exception
		{
			public NotFoundException (string message) : base (message) { }
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		ColorStateList (int color) { DefaultColor = color; }
		public int DefaultColor { get; }
		public static ColorStateList ValueOf (Android.Graphics.Color color) => new ColorStateList (color.ToArgb ());
	}

	/// <summary>Values of a view's XML attributes, read through a styleable index array.</summary>
	public class TypedArray : Java.Lang.Object
	{
		readonly IAttributeSet set;
		readonly int [] attrs;
		readonly Resources resources;

		internal TypedArray (IAttributeSet set, int [] attrs, Resources resources) { this.set = set; this.attrs = attrs; this.resources = resources; }

		string Raw (int index)
		{
			if (set == null || index < 0 || index >= attrs.Length || !(ResourceTable.NameOf (attrs [index]) is (_, string name)))
				return null;
			return set.GetAttributeValue (ResourceTable.AppNamespace, name) ?? set.GetAttributeValue (ResourceTable.AndroidNamespace, name);
		}

		public int GetDimensionPixelSize (int index, int defValue)
		{
			var raw = Raw (index);
			// A non-numeric value gives defValue here; Android throws
			// UnsupportedOperationException.
			return raw == null ? defValue : (int) Math.Round (ResourceTable.ParseValue (raw) is float f ? f : defValue);
		}

		/// <summary>
		/// Does nothing; Android returns the array to a pool, after which it must not be used.
		/// </summary>
		public void Recycle () { }
		public override void Dispose () => Recycle ();
	}
}
