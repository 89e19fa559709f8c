/*
 * Receives Firebase Cloud Messaging callbacks. A new registration token goes to the push-token
 * service taken from the container. An incoming message that has a notification payload becomes a
 * local notification that opens the main activity when tapped. Messages without that payload are
 * only logged.
 */
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Fabric.Base;
using Fabric.Services;
using Firebase.Messaging;

namespace Mobile.AndroidOS.App
{
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FbMessagingService : Firebase.Messaging.FirebaseMessagingService
    {
        public static readonly int MiscNotificationCode = 1002;

        public override void OnNewToken(string token)
        {
            // Logs only whether the token is empty, so the token value itself never reaches the
            // log.
            LogHost.Default.Info("FIDS:RefreshedToken:" + (string.IsNullOrEmpty(token) ? "<empty>" : "<redacted>"));

            Ioc.Container.GetService<IPushTokenService>().HandleTokenCheck(token);

        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            LogHost.Default.Info($"FIDS:OnMessageReceived:{message.GetNotification() != null}/{message.Data != null}");

            var notification = message.GetNotification();

            // Data-only messages have no notification block, so they produce nothing visible here.
            if (notification != null)
            {
                LogHost.Default.Info("FIDS:MessageNotification:" + notification.Title);

                var intent = new Intent(global::Android.App.Application.Context, typeof(Com.Mitato.Mobile.MitatoMobile));
                // The same code serves as the intent extra and the pending-intent request code.
                intent.PutExtra("notificationCode", MiscNotificationCode);
                intent.AddFlags(ActivityFlags.ClearTop);

                // Because the request code and intent match each time, UpdateCurrent reuses the
                // existing pending intent and replaces its extras. Android 12 and later require
                // Immutable or Mutable to be stated.
                var pendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, MiscNotificationCode, intent,
                    PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                // On Android 8 and later, the notification is only shown if a channel with the id
                // "misc" exists.
                var builder = new NotificationCompat.Builder(global::Android.App.Application.Context, "misc")
                    .SetContentIntent(pendingIntent)
                    .SetContentTitle(notification.Title)
                    .SetStyle(new NotificationCompat.BigTextStyle()
                        .BigText(notification.Body))
                    .SetSmallIcon(Resource.Drawable.mitato_notification)
                    .SetColor(System.Drawing.Color.FromArgb(255, 36, 91, 136).ToArgb())
                    .SetAutoCancel(true)
                    .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate);

                var manager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(Context.NotificationService);
                // The fixed id 0 makes each new message replace the previous notification rather
                // than add another one.
                manager.Notify(0, builder.Build());
            }
        }
    }
}
