/*
 * Wraps Android broadcasts as a string-keyed publish and subscribe channel between components in
 * the same app. Notify turns a dictionary into string extras on an intent limited to this package.
 * Subscribe registers a receiver for one action name and returns a Guid token, which Unsubscribe
 * needs to unregister it. The receiver turns the intent's extras back into a dictionary for the
 * handler.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Build = Android.OS.Build;
using Fabric.Base;
using Fabric.Services;
using Object = Java.Lang.Object;

namespace Mobile.AndroidOS.Services
{
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Maps each token returned by Subscribe to its registered receiver; Unsubscribe cannot
        /// find a receiver without its token.
        /// </summary>
        private readonly IDictionary<Guid, LocalBroadcastReceiver> _receivers;

        public NotificationService()
        {
            _receivers = new Dictionary<Guid, LocalBroadcastReceiver>();
        }

        public void Notify(string notificationName, IDictionary<string, string> data)
        {
            LogHost.Default.Debug("NOSV:Notify:" + notificationName);

            var intent = new Intent();
            intent.SetAction(notificationName);
            // Limiting the intent to this app's package keeps the broadcast inside the app.
            intent.SetPackage(Application.Context.PackageName);

            // send a local notification intent
            foreach (var entry in data)
            {
                intent.PutExtra(entry.Key, entry.Value);
                LogHost.Default.Debug("NOSV:Notify:" + entry.Key + "=" + entry.Value);
            }

            Application.Context.SendBroadcast(intent);
        }

        public Guid Subscribe(string notificationName, Action<Dictionary<string, string>> handler)
        {
            LogHost.Default.Debug("NOSV:Subscribe:" + notificationName);
            var intentFilter = new IntentFilter();
            intentFilter.AddAction(notificationName);

            var receiver = new LocalBroadcastReceiver(handler);

            // from API 33 on, the export flag must be given when registering
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                // NotExported also keeps other apps from sending broadcasts to this receiver.
                Application.Context.RegisterReceiver(receiver, intentFilter, ReceiverFlags.NotExported);
            }
            else
            {
                Application.Context.RegisterReceiver(receiver, intentFilter);
            }

            var id = Guid.NewGuid();
            _receivers[id] = receiver;
            return id;
        }

        public void Unsubscribe(Guid token)
        {
            LogHost.Default.Debug($"NOSV:Unsubscribe:{token}");
            // An unknown or already used token is only logged as an error, not thrown.
            if (_receivers.ContainsKey(token))
            {
                Application.Context.UnregisterReceiver(_receivers[token]);
                _receivers.Remove(token);
            }
            else
            {
                LogHost.Default.Error($"NOSV:Unsubscribe:KeyNotFound:{token}");
            }
        }

        internal class LocalBroadcastReceiver : BroadcastReceiver
        {
            private readonly Action<Dictionary<string, string>> _handler;

            public LocalBroadcastReceiver(Action<Dictionary<string, string>> handler)
            {
                _handler = handler;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                LogHost.Default.Debug("NOSV:OnReceive:" + intent.Action);
                var data = new Dictionary<string, string>();

                if (intent.Extras != null)
                {
                    foreach (var key in intent.Extras.KeySet())
                    {
                        // Only string extras are copied, since GetString returns null for extras
                        // of any other type and null values are skipped.
                        var value = intent.Extras.GetString(key);

                        if (value != null)
                        {
                            data[key] = value;
                        }
                    }
                }

                // The handler runs on the thread Android uses for receivers registered without a
                // handler, which is the main thread.
                _handler(data);
            }
        }
    }
}
