// Stands in for AndroidX.Core's compat helpers (ContextCompat, ResourcesCompat, DrawableCompat, ViewCompat, ActivityCompat).
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission (Context context, string permission) => context.PackageManager.CheckPermission (permission, context.PackageName);
		/// <summary>
		/// These three helpers resolve the resource with a null theme, so theme attributes in it
		/// are not applied; the real ContextCompat resolves them against the context's theme.
		/// </summary>
		public static int GetColor (Context context, int id) => context.Resources.GetColor (id, null);
		public static ColorStateList GetColorStateList (Context context, int id) => context.Resources.GetColorStateList (id, null);
		public static Drawable GetDrawable (Context context, int id) => context.Resources.GetDrawable (id, null);
	}
}

namespace AndroidX.Core.Content.Resources
{
	public static class ResourcesCompat
	{
		public static int GetColor (Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetColor (id, theme);
		public static Drawable GetDrawable (Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetDrawable (id, theme);
	}
}

namespace AndroidX.Core.Graphics.Drawable
{
	public static class DrawableCompat
	{
		public static Android.Graphics.Drawables.Drawable Wrap (Android.Graphics.Drawables.Drawable drawable) => drawable;
		public static void SetTint (Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.TintList = ColorStateList.ValueOf (new Android.Graphics.Color (tint));
		public static void SetTintList (Android.Graphics.Drawables.Drawable drawable, ColorStateList tint) => drawable.TintList = tint;
	}
}

namespace AndroidX.Core.View
{
	public static class ViewCompat
	{
		public static void SetBackground (Android.Views.View view, Drawable background) => view.Background = background;
		public static void SetBackgroundTintList (Android.Views.View view, ColorStateList tintList) => view.BackgroundTintList = tintList;
	}
}

namespace AndroidX.Core.App
{
	public class ActivityCompat
	{
		public interface IOnRequestPermissionsResultCallback : Android.Runtime.IJavaObject
		{
			void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults);
		}

		/// <summary>True once the user has denied the permission (and it is still not granted).</summary>
		public static bool ShouldShowRequestPermissionRationale (Activity activity, string permission)
			=> Activity.DeniedOnce.Contains (permission) && ContextCompat.CheckSelfPermission (activity, permission) == Permission.Denied;
	}
}
