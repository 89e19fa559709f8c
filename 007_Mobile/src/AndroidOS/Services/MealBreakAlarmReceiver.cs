/*
 * Receives the alarm broadcast set by MealBreakSchedulerService.Schedule and turns it into a
 * visible reminder. On Android 8 and later it first registers the notification channel. It then
 * posts a notification built from the intent's title, text and code extras. Tapping the
 * notification opens MitatoMobile with that code attached. Every notification is posted with id 0,
 * so a new reminder replaces one still on screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Com.Mitato.Mobile;
using Fabric.Base;
using System.Drawing;

namespace Mobile.AndroidOS.Services;
//
//  MealBreakAlarmReceiver calls the notification when meal break time is reached
//
[BroadcastReceiver(Enabled = true, Exported = false)]
internal class MealBreakAlarmReceiver : BroadcastReceiver
{
    /// <summary>
    /// The extra keys "title", "text" and "notificationCode" must match the ones Schedule writes.
    /// </summary>
    public override void OnReceive(Context? context, Intent? intent)
    {
        LogHost.Default.Info($"MBSS:MealBreakAlarmReceiver.OnReceive()");
        string CHANNEL_ID = "meal-break-reminders";
        string name = "Meal Break Reminders";

        NotificationManager notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
        // Channels exist only from API 26. Creating a channel with an id that already exists does
        // not add a second channel, so running this on every broadcast is fine.
        if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
        {
            Java.Lang.String channelName = new Java.Lang.String(name);
            NotificationChannel mChannel = new NotificationChannel(CHANNEL_ID, channelName, NotificationImportance.Default);
            mChannel.Description = "The channel for meal break reminder notifications";
            notificationManager.CreateNotificationChannel(mChannel);
        }

        string title = intent.GetStringExtra("title");
        string text = intent.GetStringExtra("text");
        // If the code extra is missing it falls back to 0.
        int notificationCode = intent.GetIntExtra("notificationCode", 0);

        Intent mainIntent = new Intent(Application.Context, typeof(MitatoMobile));
        mainIntent.PutExtra("mealBreakNotificationCode", notificationCode);
        mainIntent.AddFlags(ActivityFlags.ClearTop);
        // The notification code is the request code, so each code gets its own PendingIntent.
        // UpdateCurrent refreshes the extra on an existing one with the same code.
        PendingIntent contentIntent = PendingIntent.GetActivity(Application.Context, notificationCode, mainIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

        // Compose the notification
        var notificationBuilder = new NotificationCompat.Builder(Application.Context, CHANNEL_ID)
          .SetContentIntent(contentIntent)          
          .SetContentTitle(title)
          .SetStyle(new NotificationCompat.BigTextStyle().BigText(text))
          .SetSmallIcon(Resource.Drawable.mitato_logo)
          .SetColor(Color.FromArgb(255, 36, 91, 136).ToArgb())
          .SetAutoCancel(true)
          .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate);

        // Show the notification
        notificationManager.Notify(0, notificationBuilder.Build());
    }
}
