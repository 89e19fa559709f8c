// Stands in for Firebase.Messaging: the messaging service base and the remote message the host delivers to it.
using System.Collections.Generic;

namespace Firebase.Messaging
{
	public class FirebaseMessagingService : Android.App.Service
	{
		public virtual void OnNewToken (string token) { }
		public virtual void OnMessageReceived (RemoteMessage message) { }
	}

	public class RemoteMessage : Java.Lang.Object
	{
		readonly Notification notification;

		public RemoteMessage (IDictionary<string, string> data, Notification notification = null)
		{
			Data = data ?? new Dictionary<string, string> ();
			this.notification = notification;
		}

		public IDictionary<string, string> Data { get; }
		public Notification GetNotification () => notification;

		public class Notification : Java.Lang.Object
		{
			public Notification (string title, string body) { Title = title; Body = body; }
			public string Title { get; }
			public string Body { get; }
		}
	}
}
