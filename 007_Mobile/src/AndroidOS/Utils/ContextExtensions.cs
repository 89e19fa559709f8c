/*
 * Loads a drawable resource and applies a colour filter to it, using SrcAtop unless another
 * PorterDuff mode is given.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;

namespace Mobile.AndroidOS.Utils
{
    public static class ContextExtensions
    {
        public static Drawable GetDrawableOfColor(this Context context, int resId, Color color)
        {
            return GetDrawableOfColor(context, resId, color, PorterDuff.Mode.SrcAtop);
        }

        public static Drawable GetDrawableOfColor(this Context context, int resId, Color color, PorterDuff.Mode modep)
        {
            Drawable d = ContextCompat.GetDrawable(context, resId);
            // Mutate is called first, so the colour filter is not shared with other uses of the
            // same resource.
            d.Mutate();
            d.SetColorFilter(color, modep);
            return d;
        }
    }
}
