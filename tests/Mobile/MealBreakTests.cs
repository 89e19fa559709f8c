/*
 * Checks that a clock event during a meal break schedules one alarm, and that the reminder
 * notification appears only once the alarm's due time has passed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using MealBreakNotificationInfo = Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo;
using Fabric.Services;
using Newtonsoft.Json;
using Xunit;

namespace Fabric.Tests.Mobile;

[Collection(nameof(MobileApp))]
public class MealBreakTests(MobileApp app)
{
    [Fact]
    public void ClockEventOnABreak_SchedulesTheAlarm_ThatLaterPostsTheReminder()
    {
        var notifications = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
        var alarms = (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
        // Clears notification 0, which tests in the shared app collection could have left behind.
        notifications.Cancel(0);
        // Clocked in, then on a meal break since 10 minutes ago: a 30 minute break, reminded 5
        // minutes before it ends, is due in 15 minutes.
        var history = new[]
        {
            new TraPunch { CostCodeId = Guid.NewGuid(), TouchDate = DateTime.Now.AddHours(-3) },
            new TraPunch { CostCodeId = TraService.MealBreakId, TouchDate = DateTime.Now.AddMinutes(-10) },
        };
        var info = new MealBreakNotificationInfo
        {
            EventHistory = JsonConvert.SerializeObject(history),
            MealBreakDuration = 30,
            NotifyBeforeBreakEnd = true,
            NotifyBeforeBreakEndTime = 5,
        };

        app.Bridge.MealBreakNotifierHandleUserClockEvent(info);

        Assert.Single(alarms.Pending);
        // A break begun 10 minutes ago with 30 minutes' length, reminded 5 minutes before its end,
        // is due in 15 minutes. At 14 minutes nothing may be posted yet.
        SystemClock.Advance(TimeSpan.FromMinutes(14));
        Assert.False(notifications.Active.ContainsKey(0));
        // At 16 minutes the alarm has fired, so it is no longer pending and the reminder is shown.
        SystemClock.Advance(TimeSpan.FromMinutes(2));
        Assert.Empty(alarms.Pending);
        Assert.Equal("Meal break ends soon", notifications.Active[0].Title);
    }
}
