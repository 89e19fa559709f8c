// Stands in for Android.App's NotificationManager, NotificationChannel and Notification: posted notifications are kept by id.
using System;
using System.Collections.Generic;

namespace Android.App
{
	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

	[Flags]
	public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel (string id, Java.Lang.ICharSequence name, NotificationImportance importance)
		{
			Id = id;
			Name = name?.ToString ();
			Importance = importance;
		}

		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; }
		public string Description { get; set; }
	}

	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; internal set; }
		public string Title { get; internal set; }
		public string Text { get; internal set; }
		public int SmallIcon { get; internal set; }
		public int Color { get; internal set; }
		public bool AutoCancel { get; internal set; }
		public int Defaults { get; internal set; }
		public PendingIntent ContentIntent { get; internal set; }
	}

	public class NotificationManager : Java.Lang.Object
	{
		readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel> ();
		readonly Dictionary<int, Notification> active = new Dictionary<int, Notification> ();

		public bool NotificationsEnabled { get; set; } = true;

		/// <summary>Notifications now shown, by id (a later Notify with the same id replaces the earlier one).</summary>
		public IReadOnlyDictionary<int, Notification> Active { get { lock (active) return new Dictionary<int, Notification> (active); } }

		public void CreateNotificationChannel (NotificationChannel channel)
		{
			lock (channels) channels [channel.Id] = channel;
		}

		public NotificationChannel GetNotificationChannel (string id) { lock (channels) return channels.TryGetValue (id, out var c) ? c : null; }

		public void Notify (int id, Notification notification)
		{
			if (!NotificationsEnabled)
				return;
			lock (active) active [id] = notification;
		}

		public void Cancel (int id) { lock (active) active.Remove (id); }

		/// <summary>The user taps a shown notification: its content intent is sent, and it goes away if it auto-cancels.</summary>
		public void Tap (int id)
		{
			Notification n;
			lock (active) if (!active.TryGetValue (id, out n)) return;
			if (n.AutoCancel)
				Cancel (id);
			n.ContentIntent?.Send ();
		}
	}
}
