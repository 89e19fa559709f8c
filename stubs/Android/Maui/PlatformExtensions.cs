// Stands in for MAUI's Android side: ToPlatform(IView, IMauiContext) gives an Android view that hosts the MAUI element.
using Android.Views;
using Android.Widget;

namespace Microsoft.Maui.Platform
{
	/// <summary>The Android view of a MAUI element: it carries the element and the context it was made in.</summary>
	public class MauiPlatformView : FrameLayout
	{
		public MauiPlatformView (Android.Content.Context context, IView virtualView, IMauiContext mauiContext) : base (context)
		{
			VirtualView = virtualView;
			MauiContext = mauiContext;
		}

		public IView VirtualView { get; }
		public IMauiContext MauiContext { get; }
	}

	public static class AndroidViewExtensions
	{
		public static View ToPlatform (this IView view, IMauiContext context)
			=> new MauiPlatformView (context.Services.GetService (typeof (Android.Content.Context)) as Android.Content.Context ?? Android.App.Application.Context, view, context);
	}
}
