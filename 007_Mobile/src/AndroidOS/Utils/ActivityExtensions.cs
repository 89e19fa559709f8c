/*
 * Locks an activity to portrait on screens whose size class is below large or which report a long
 * layout; on any other screen it follows the sensor.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Mobile.AndroidOS.Utils
{
	public static class ActivityExtensions
	{
		public static void SetActivityOrientation(this Activity activity)
		{
			//Determine device orientation
			//and set orientation of activity accordingly
			Configuration config = activity.Resources.Configuration;
			// True for small and normal size classes, because the size bits are compared against
			// the large size value.
			bool isPortraitModeSmall = ((config.ScreenLayout & ScreenLayout.SizeMask)
					< ScreenLayout.SizeLarge);

			bool isPortraitModeNotWide = ((config.ScreenLayout & ScreenLayout.LongMask)
					== ScreenLayout.LongYes);

			// Either condition alone is enough to force portrait.
			if (isPortraitModeNotWide | isPortraitModeSmall)
			{
				activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			}
			else
			{
				activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Sensor;
			}
		}
	}
}
