/*
 * Sets and clears meal-break alarms through AlarmManager. When an alarm fires it broadcasts to
 * MealBreakAlarmReceiver. Each alarm is identified only by its notification code, which is used as
 * the PendingIntent request code. Cancel therefore needs the same codes that were passed to
 * Schedule.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Fabric.Base;
using Fabric.Services;

namespace Mobile.AndroidOS.Services;

public class MealBreakSchedulerService : IMealBreakSchedulerService
{
    public void Schedule(int notificationCode, int minutesUntilNotification, string title, string text)
    {
        AlarmManager alarmMgr = Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
        // From Android 12, exact alarms need permission. Without it the method only logs and
        // returns, and the caller is not told that nothing was scheduled.
        if (Build.VERSION.SdkInt >= BuildVersionCodes.S && !alarmMgr.CanScheduleExactAlarms())
        {
            LogHost.Default.Info($"MBSS:SchedulingFailNoExactAlarmPerm:{minutesUntilNotification}min," +
                       $"{DateTime.Now.AddMinutes(minutesUntilNotification)}," +
                       $"{notificationCode}({title})");
            return;
        }

        LogHost.Default.Info($"MBSS:Scheduling:{minutesUntilNotification}min," +
                   $"{DateTime.Now.AddMinutes(minutesUntilNotification)}," +
                   $"{notificationCode}({title})");

        // Prepare an intent to be fired
        Intent notificationIntent = new Intent(Application.Context, typeof(MealBreakAlarmReceiver));
        notificationIntent.PutExtra("title", title);
        notificationIntent.PutExtra("text", text);
        notificationIntent.PutExtra("notificationCode", notificationCode);

        // Setting an exact alarm with a matching PendingIntent replaces the earlier alarm for that
        // code. The delay is counted on the elapsed-realtime clock, which keeps running during
        // sleep. For example, 30 minutes is 30 × 60 × 1000 = 1,800,000 ms.
        PendingIntent mealbreakerIntent = PendingIntent.GetBroadcast(Application.Context, notificationCode, notificationIntent, PendingIntentFlags.Mutable);

        // Make the schedule
        alarmMgr.SetExact(AlarmType.ElapsedRealtimeWakeup, SystemClock.ElapsedRealtime() + (minutesUntilNotification * 60 * 1000), mealbreakerIntent);
    }

    public void Cancel(List<int> notificationCodes)
    {
        AlarmManager alarmMgr = Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
        // PendingIntent matching ignores extras, so this bare intent still matches the one
        // Schedule created for the same code.
        Intent intent = new Intent(Application.Context, typeof(MealBreakAlarmReceiver));

        foreach (int notificationCode in notificationCodes)
        {
            // NoCreate returns null when no matching PendingIntent exists, so codes that were
            // never scheduled are skipped. An empty list does nothing.
            PendingIntent myBI = PendingIntent.GetBroadcast(Application.Context, notificationCode, intent, PendingIntentFlags.NoCreate | PendingIntentFlags.Mutable);
            if (myBI != null && alarmMgr != null)
            {
                LogHost.Default.Info($"MBSS:Canceling:{notificationCode}");
                alarmMgr.Cancel(myBI);
            }
        }

        return;
    }
}
