// Stands in for Android.App's AlarmManager and PendingIntent: alarms on the SystemClock that send their PendingIntent when due.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.App
{
	public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

	[Flags]
	public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000, Mutable = 0x02000000 }

	public sealed class PendingIntent : Java.Lang.Object
	{
		enum Kind { Activity, Broadcast }

		static readonly List<PendingIntent> live = new List<PendingIntent> ();
		readonly Kind kind;
		readonly Context context;

		PendingIntent (Kind kind, Context context, int requestCode, Intent intent)
		{
			this.kind = kind;
			this.context = context;
			RequestCode = requestCode;
			Intent = intent;
		}

		public int RequestCode { get; }
		public Intent Intent { get; private set; }

		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get (Kind.Activity, context, requestCode, intent, flags);
		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get (Kind.Broadcast, context, requestCode, intent, flags);

		/// <summary>Same kind, request code and intent target (extras aside) give the same PendingIntent, as on Android.</summary>
		static PendingIntent Get (Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			lock (live) {
				var found = live.FirstOrDefault (p => p.kind == kind && p.RequestCode == requestCode
					&& p.Intent.ComponentType == intent.ComponentType && p.Intent.Action == intent.Action);
				if (found != null && flags.HasFlag (PendingIntentFlags.CancelCurrent)) {
					live.Remove (found);
					found = null;
				}
				if (found != null) {
					if (flags.HasFlag (PendingIntentFlags.UpdateCurrent))
						found.Intent = intent;
					return found;
				}
				if (flags.HasFlag (PendingIntentFlags.NoCreate))
					return null;
				var created = new PendingIntent (kind, context, requestCode, intent);
				live.Add (created);
				return created;
			}
		}

		public void Cancel ()
		{
			lock (live) live.Remove (this);
		}

		public void Send ()
		{
			// This still sends after Cancel, whereas Android's PendingIntent.send throws
			// CanceledException once the PendingIntent is canceled.
			if (kind == Kind.Broadcast)
				context.SendBroadcast (Intent);
			else
				context.StartActivity (Intent);
		}
	}

	public class AlarmManager : Java.Lang.Object
	{
		readonly List<(long due, bool elapsed, PendingIntent operation)> alarms = new List<(long, bool, PendingIntent)> ();
		readonly Timer timer;

		public AlarmManager ()
		{
			timer = new Timer (_ => FireDue ());
			SystemClock.TimeChanged += FireDue;
		}

		/// <summary>Whether the user allowed exact alarms (Android 12+ setting).</summary>
		public bool ExactAlarmsAllowed { get; set; } = true;

		public bool CanScheduleExactAlarms () => ExactAlarmsAllowed;

		/// <summary>Alarms not yet fired, soonest first.</summary>
		public IReadOnlyList<PendingIntent> Pending { get { lock (alarms) return alarms.OrderBy (a => a.due).Select (a => a.operation).ToList (); } }

		/// <summary>
		/// Exact alarms act like Set here and ignore ExactAlarmsAllowed, whereas on Android Set may
		/// defer and batch alarms, and setExact can throw SecurityException when exact alarms are
		/// not allowed.
		/// </summary>
		public void SetExact (AlarmType type, long triggerAtMillis, PendingIntent operation) => Set (type, triggerAtMillis, operation);

		public void Set (AlarmType type, long triggerAtMillis, PendingIntent operation)
		{
			bool elapsed = type == AlarmType.ElapsedRealtime || type == AlarmType.ElapsedRealtimeWakeup;
			lock (alarms) {
				alarms.RemoveAll (a => a.operation == operation);
				alarms.Add ((triggerAtMillis, elapsed, operation));
			}
			FireDue ();
		}

		public void Cancel (PendingIntent operation)
		{
			lock (alarms) alarms.RemoveAll (a => a.operation == operation);
		}

		void FireDue ()
		{
			List<PendingIntent> due;
			long wait;
			lock (alarms) {
				long elapsedNow = SystemClock.ElapsedRealtime (), wallNow = SystemClock.CurrentTimeMillis ();
				long Left ((long due, bool elapsed, PendingIntent op) a) => a.due - (a.elapsed ? elapsedNow : wallNow);
				due = alarms.Where (a => Left (a) <= 0).Select (a => a.operation).ToList ();
				alarms.RemoveAll (a => Left (a) <= 0);
				wait = alarms.Count == 0 ? Timeout.Infinite : Math.Min (alarms.Min (Left), int.MaxValue);
			}
			timer.Change (wait, Timeout.Infinite);
			foreach (var operation in due)
				operation.Send ();
		}
	}
}
