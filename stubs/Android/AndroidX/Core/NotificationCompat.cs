// Stands in for AndroidX.Core.App's NotificationCompat.Builder/BigTextStyle and NotificationManagerCompat.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
	public class NotificationCompat
	{
		public class Style : Java.Lang.Object
		{
			internal string Text;
		}

		public class BigTextStyle : Style
		{
			public BigTextStyle BigText (string text) { Text = text; return this; }
		}

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();

			public Builder (Context context, string channelId) { n.ChannelId = channelId; }

			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetContentTitle (string title) { n.Title = title; return this; }
			public Builder SetContentText (string text) { n.Text = text; return this; }
			/// <summary>
			/// Copies the big text over the content text; in AndroidX the big text shows only when
			/// the notification is expanded, and the content text is kept.
			/// </summary>
			public Builder SetStyle (Style style) { n.Text = style?.Text ?? n.Text; return this; }
			public Builder SetSmallIcon (int icon) { n.SmallIcon = icon; return this; }
			public Builder SetColor (int argb) { n.Color = argb; return this; }
			public Builder SetAutoCancel (bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			public Builder SetDefaults (int defaults) { n.Defaults = defaults; return this; }
			public Notification Build () => n;
		}
	}

	public class NotificationManagerCompat
	{
		readonly NotificationManager manager;
		NotificationManagerCompat (NotificationManager manager) { this.manager = manager; }

		public static NotificationManagerCompat From (Context context)
			=> new NotificationManagerCompat ((NotificationManager) context.GetSystemService (Context.NotificationService));

		public bool AreNotificationsEnabled () => manager.NotificationsEnabled;
	}
}
