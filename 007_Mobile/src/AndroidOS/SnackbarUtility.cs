/*
 * Shows a Material Snackbar over the activity's content view with the message drawn in white. An
 * optional action button and an optional dismissal callback wrap plain actions into the listener
 * types that Snackbar expects.
 */
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Google.Android.Material.Snackbar;
using Java.Lang;

namespace Mobile.AndroidOS
{
	public static class SnackbarUtility
	{
		public static void SnackbarWithMessage(Activity activity, string message, string actionText = null, long duration = 2500L, System.Action actionBlock = null, System.Action dismissalBlock = null)
		{
			View snackView = activity.FindViewById(global::Android.Resource.Id.Content);

			// -1 acts as a "stay up" value and becomes 100,000,000 ms (about 27.8 hours) before it
			// reaches Snackbar.Make.
			if (duration == -1L)
			{
				duration = 100000000L;
			}

			SpannableStringBuilder theMessage = new SpannableStringBuilder(message);
			ForegroundColorSpan span = new ForegroundColorSpan(new Color(255, 255, 255));
			// The white colour span covers the whole message, from index 0 to its full length.
			theMessage.SetSpan(span, 0, theMessage.Length(), SpanTypes.InclusiveInclusive);

			Snackbar snackbar = Snackbar.Make(snackView, theMessage, (int)duration);

			// actionText is used only when actionBlock is given; otherwise no action button is
			// added.
			if(actionBlock != null )
			{
				System.Action<View> actionDelegate = (View _view) => actionBlock();				
				snackbar.SetAction(actionText, actionDelegate);
			}

			if (dismissalBlock != null)
			{
				System.Action<View> dismissalDelegate = (View _view) => dismissalBlock();
				snackbar.SetCallback(new SnackbarCallback(dismissalDelegate));

			}

			snackbar.Show();
		}

		/// <summary>
		/// Adapts a View action to Snackbar's dismissal callback; the snackbar's view is passed in,
		/// and the wrapper built above ignores it.
		/// </summary>
		public class SnackbarCallback : Snackbar.Callback
		{
			private readonly System.Action<View> _action;

			public SnackbarCallback(System.Action<View> action)
			{
				_action = action;
			}

			public override void OnDismissed(Snackbar snackbar, int evt)
			{
				// The caller's action runs before the base dismissal handling.
				_action(snackbar.View);
				base.OnDismissed(snackbar, evt);
			}
		}
	}
}
