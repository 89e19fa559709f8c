// Stands in for Android.Graphics' geometry and paint types (Rect, RectF, Point, PointF, Path, Paint, Matrix, Canvas, filters) as plain data.
using System.Collections.Generic;

namespace Android.Graphics
{
	public class Rect : Java.Lang.Object
	{
		public Rect () { }
		public Rect (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width () => Right - Left;
		public int Height () => Bottom - Top;
		public float ExactCenterX () => (Left + Right) * 0.5f;
		public float ExactCenterY () => (Top + Bottom) * 0.5f;
	}

	public class RectF : Java.Lang.Object
	{
		public RectF () { }
		public RectF (float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		public float Width () => Right - Left;
		public float Height () => Bottom - Top;
		public bool Contains (float x, float y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
		public bool Contains (RectF r) => Left < Right && Top < Bottom && Left <= r.Left && Top <= r.Top && Right >= r.Right && Bottom >= r.Bottom;
		public void Offset (float dx, float dy) { Left += dx; Right += dx; Top += dy; Bottom += dy; }
	}

	public class Point : Java.Lang.Object
	{
		public Point (int x, int y) { X = x; Y = y; }
		public int X { get; set; }
		public int Y { get; set; }
	}

	public class PointF : Java.Lang.Object
	{
		public PointF (float x, float y) { X = x; Y = y; }
		public float X { get; set; }
		public float Y { get; set; }
	}

	public class Path : Java.Lang.Object
	{
		public readonly List<(char op, float x, float y)> Ops = new List<(char, float, float)> ();
		public void MoveTo (float x, float y) => Ops.Add (('M', x, y));
		public void LineTo (float x, float y) => Ops.Add (('L', x, y));
		public void Close () => Ops.Add (('Z', 0, 0));
	}

	[System.Flags]
	public enum PaintFlags { AntiAlias = 1, UnderlineText = 8, StrikeThruText = 16 }

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }

		public Paint () { }
		public Paint (PaintFlags flags) { Flags = flags; }
		public Color Color { get; set; }
		public PaintFlags Flags { get; set; }
		public float TextSize { get; set; } = 12;
		/// <summary>
		/// Kept apart from Flags; in Android it is the UnderlineText bit of Flags.
		/// </summary>
		public bool UnderlineText { get; set; }
		public Style PaintStyle { get; private set; }
		public float StrokeWidth { get; set; }
		public void SetStyle (Style style) => PaintStyle = style;

		/// <summary>Text width in the stand-in's metrics: half an em per character.</summary>
		public float MeasureText (string text) => (text?.Length ?? 0) * TextSize * 0.5f;
		/// <summary>
		/// Fixed at 1.2 times TextSize; Android takes it from the typeface's metrics.
		/// </summary>
		public float FontSpacing => TextSize * 1.2f;
	}

	public class Matrix : Java.Lang.Object
	{
		public float Rotation { get; private set; }
		/// <summary>
		/// Only sums degrees; Android's Matrix pre-concatenates a rotation into its 3x3 transform.
		/// </summary>
		public bool PreRotate (float degrees) { Rotation += degrees; return true; }
	}

	/// <summary>Records what is drawn on it.</summary>
	public class Canvas : Java.Lang.Object
	{
		public Canvas () { }
		public Canvas (Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public readonly List<string> Drawn = new List<string> ();
		public void DrawOval (RectF oval, Paint paint) => Drawn.Add ($"oval {oval.Left},{oval.Top},{oval.Right},{oval.Bottom} {paint.Color}");
		public void DrawPath (Path path, Paint paint) => Drawn.Add ($"path {path.Ops.Count} {paint.Color}");
		public void DrawColor (Color color) => Drawn.Add ($"color {color}");
		public void DrawLine (float x0, float y0, float x1, float y1, Paint paint) => Drawn.Add ($"line {x0},{y0},{x1},{y1}");
	}

	public class ColorFilter : Java.Lang.Object { }

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter (Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
		public Color Color { get; }
		public PorterDuff.Mode Mode { get; }
	}

	public class PorterDuff : Java.Lang.Object
	{
		public enum Mode { Clear = 0, Src = 1, SrcIn = 5, SrcAtop = 9, Multiply = 13 }
	}
}
