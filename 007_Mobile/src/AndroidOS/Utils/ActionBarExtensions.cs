/*
 * Shows the action bar's home-as-up button using the material back-arrow drawable tinted white.
 */
using Android.Content.Res;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.Core.Graphics.Drawable;

namespace Mobile.AndroidOS.Utils
{
	public static class ActionBarExtensions
	{
		public static void ShowCloseButton(this ActionBar actionBar, Resources resources)
		{
			actionBar.SetDisplayHomeAsUpEnabled(true);
			var drawable = ResourcesCompat.GetDrawable(resources, Resource.Drawable.abc_ic_ab_back_material, null);
			// The drawable is wrapped and mutated before tinting, so the tint targets this copy
			// and not the shared resource state.
			DrawableCompat.SetTint(DrawableCompat.Wrap(drawable).Mutate(), ResourcesCompat.GetColor(resources, global::Android.Resource.Color.White, null));
			actionBar.SetHomeAsUpIndicator(drawable);
		}
	}
}
