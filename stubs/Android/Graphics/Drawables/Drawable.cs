// Stands in for Android.Graphics.Drawables' Drawable, ColorDrawable and StateListDrawable: what a view shows, kept as data (bounds, tint, alpha).
using System.Collections.Generic;
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; set; } = new Rect ();
		public ColorStateList TintList { get; set; }
		public ColorFilter ColorFilter { get; private set; }
		public int Alpha { get; private set; } = 255;

		public abstract int Opacity { get; }
		public abstract void Draw (Canvas canvas);
		public virtual void SetAlpha (int alpha) { Alpha = alpha; }
		public virtual void SetColorFilter (ColorFilter colorFilter) { ColorFilter = colorFilter; }
		public void SetColorFilter (Color color, PorterDuff.Mode mode) => SetColorFilter (new PorterDuffColorFilter (color, mode));
		public virtual Drawable Mutate () => this;
		public void SetBounds (int left, int top, int right, int bottom) => Bounds = new Rect (left, top, right, bottom);
	}

	/// <summary>A drawable from the app's resources, known by id and name.</summary>
	public class ResourceDrawable : Drawable
	{
		public ResourceDrawable (int id, string name) { ResourceId = id; Name = name; }
		public int ResourceId { get; }
		public string Name { get; }
		public override int Opacity => -3;
		public override void Draw (Canvas canvas) { }
		public override string ToString () => "@drawable/" + Name;
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { Color = color; }
		public Color Color { get; set; }
		public override int Opacity => Color.A == 255 ? -1 : -3;
		public override void Draw (Canvas canvas) => canvas.DrawColor (Color);
	}

	public class StateListDrawable : Drawable
	{
		readonly List<(int [] states, Drawable drawable)> states = new List<(int [], Drawable)> ();
		public void AddState (int [] stateSet, Drawable drawable) => states.Add ((stateSet, drawable));
		/// <summary>
		/// Always the last drawable added, whatever the view's state; Android picks the first state
		/// set that matches the current state.
		/// </summary>
		public Drawable Current => states.Count == 0 ? null : states [states.Count - 1].drawable;
		public override int Opacity => -3;
		public override void Draw (Canvas canvas) => Current?.Draw (canvas);
	}
}
