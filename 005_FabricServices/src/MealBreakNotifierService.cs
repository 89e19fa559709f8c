/*
 * Turns a user's punch history and meal break settings into at most two scheduled reminders: one
 * before a meal break is due and one before a running break should end. Log-in and clock events
 * both rebuild the schedule, while log-out only cancels. Each rebuild first cancels both
 * notification codes, then parses the JSON history sorted by TouchDate and looks at the latest
 * punch. The break-due time comes from the reconciled worked minutes and breaks taken, and the
 * break-end time from the latest punch's TouchDate plus the configured duration.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Fabric.Services
{
    public class MealBreakNotifierService : IMealBreakNotifierService
    {
        /// <summary>
        /// Fixed ids handed to the scheduler so that later calls can cancel exactly these two
        /// reminders before scheduling replacements.
        /// </summary>
        public static readonly int MealBreakStartNotificationCode = 1000;
        public static readonly int MealBreakStopNotificationCode = 1001;

        private readonly IMealBreakSchedulerService _schedulerService;
        private readonly ITraService _traService;
        private readonly ILocalizationService _localizationService;

        public MealBreakNotifierService(
            IMealBreakSchedulerService mealBreakSchedulerService,
            ITraService traService,
            ILocalizationService localizationService)
        {
            _schedulerService = mealBreakSchedulerService;
            _traService = traService;
            _localizationService = localizationService;
        }

        public void HandleUserLogIn(MealBreakNotificationInfo info)
        {
            LogHost.Default.Info("MBSS:HandleUserLogIn");
            Schedule(info);
        }

        /// <summary>
        /// Log-out schedules nothing; it cancels both reminders and does not read info.
        /// </summary>
        public void HandleUserLogOut(MealBreakNotificationInfo info)
        {
            LogHost.Default.Info("MBSS:HandleUserLogOut");
            CancelNotifications(new List<int>
            {
                MealBreakStartNotificationCode,
                MealBreakStopNotificationCode
            });
        }

        public void HandleUserClockEvent(MealBreakNotificationInfo info)
        {
            LogHost.Default.Info("MBSS:HandleUserClockEvent");
            Schedule(info);
        }

        private void Schedule(MealBreakNotificationInfo info)
        {
            WriteSummaryToLog(info);

            // Cancelling first means each call replaces earlier reminders instead of adding to
            // them.
            CancelNotifications(new List<int>
            {
                MealBreakStartNotificationCode,
                MealBreakStopNotificationCode
            });

            // Sorting by TouchDate makes Last() the most recent punch whatever the order in the
            // JSON.
            var punches = JsonConvert.DeserializeObject<List<TraPunch>>(info.PunchHistory).OrderBy(p => p.TouchDate).ToList();

            // An empty history stops here with both reminders already cancelled, so none stay
            // pending.
            if (punches.Count() == 0)
            {
                LogHost.Default.Info("MBSS:Schedule:NoHistory");
                return;
            }

            LogHost.Default.Info($"MBSS:Schedule:CurrentCC:{punches.Last().CostCodeId}");

            // If they are clocked in, and they want to be notified before their next break is suggested
            if (punches.Last().IsIn && info.NotifyBeforeBreak)
            {
                LogHost.Default.Info("MBSS:Schedule:ClockedInWithNotifyStart");

                var (workedMinutes, breaksTaken) = _traService.Reconcile(punches);

                // Each break taken pushes the next due point one full minimum further out: with 1
                // break taken, a 300 minute minimum and 420 minutes worked, the next break is due
                // in 1*300 - 420 + 300 = 180 minutes.
                var untilNotification = CalculateTimeUntilBreakStarts(
                    breaksTaken,
                    info.MealBreakTimeWorkedMinimum,
                    workedMinutes,
                    info.NotifyBeforeBreakTime);

                // Subtracting the lead gives when to fire: 180 minutes due with a 15 minute lead
                // fires in 165 minutes, and a break due in 10 minutes is clamped to fire at once
                // (0).
                var minutesUntilNotification = Math.Max(0, untilNotification - info.NotifyBeforeBreakTime);

                var notifyTime = DateTime.Now.AddMinutes(minutesUntilNotification);
                // Compares against the coming local midnight; a reminder that would fire after it
                // is not scheduled.
                var occursBeforeMidnight = notifyTime < DateTime.Today.AddHours(24);
                // Negative means worked time has already passed the due point, so no start
                // reminder is sent.
                var breakIsAlreadyLate = untilNotification < 0;

                LogHost.Default.Info($"MBSS:Schedule:Worked:{workedMinutes}min,BreaksTaken:{breaksTaken},UntilStart:{untilNotification}min,NotifyIn:{minutesUntilNotification}min,BeforeMidnight:{occursBeforeMidnight},WasMissed:{breakIsAlreadyLate}");

                // If the break occurs on the next day (or past midnight) we want to skip it.
                // Because when reconcile is run at midnight, we lose track of breaks taken at the day level
                // But once they clock in, the app will reschedule notifications and we get back on track

                if (occursBeforeMidnight && !breakIsAlreadyLate)
                {
                    var title = _localizationService.Localize("Upcoming meal break");
                    // The text shows the due time itself (now plus untilNotification), not the
                    // firing time, as a short time string in the current culture.
                    var text = _localizationService.Localize("Just a reminder you should take your meal break by {0}.", DateTime.Now.AddMinutes(untilNotification).ToShortTimeString());

                    ScheduleNotification(MealBreakStartNotificationCode, minutesUntilNotification, title, text);
                }
            }

            // If they are clocked in and on break, and they want to be notified before they clock in
            if (punches.Last().IsMealBreak && info.NotifyBeforeBreakEnd)
            {
                // This check does not depend on the previous one, so a latest punch that is both
                // in and a meal break gets both reminders.
                LogHost.Default.Info("MBSS:Schedule:OnBreakWithNotifyStop");

                // The break is taken to start at the latest punch; elapsed minutes are truncated
                // by the int cast, so a 30 minute duration with 12.9 minutes elapsed leaves 30 -
                // 12 = 18.
                var untilMealBreakShouldEnd = info.MealBreakDuration - (int)(DateTime.Now - punches.Last().TouchDate).TotalMinutes;
                // With a 5 minute lead, 18 minutes left gives a reminder in 13 minutes; it clamps
                // to 0 when less than the lead remains.
                var minutesUntilNotification = Math.Max(0, untilMealBreakShouldEnd - info.NotifyBeforeBreakEndTime);

                var breakIsAlreadyLate = untilMealBreakShouldEnd < 0;

                LogHost.Default.Info($"MBSS:Schedule:EndsIn:{untilMealBreakShouldEnd}min,NotifyIn:{minutesUntilNotification}min,WasMissed:{breakIsAlreadyLate}");

                if (!breakIsAlreadyLate)
                {
                    var title = _localizationService.Localize("Meal break ends soon");
                    var text = _localizationService.Localize("Just a reminder your meal break ends at {0}.", DateTime.Now.AddMinutes(untilMealBreakShouldEnd).ToShortTimeString());

                    ScheduleNotification(MealBreakStopNotificationCode, minutesUntilNotification, title, text);

                }
            }
        }

        /// <summary>
        /// Pure minute arithmetic, static so it can be computed without the service; the result
        /// turns negative once totalWorkedMinutes passes the next due point. leadTimeMinutes does
        /// not enter the result, and the caller subtracts the lead itself.
        /// </summary>
        public static int CalculateTimeUntilBreakStarts(int breaksTaken, int minimumWorkedMinutes, int totalWorkedMinutes, int leadTimeMinutes)
        {
            // We are scheduling a notification such that the first break occurs at the time of the notification + the lead time

            return (breaksTaken * minimumWorkedMinutes) - totalWorkedMinutes + minimumWorkedMinutes;
        }

        private void ScheduleNotification(int notificationCode, int minutesUntilNotification, string title, string text)
        {
            _schedulerService.Schedule(notificationCode, minutesUntilNotification, title, text);
        }

        private void CancelNotifications(List<int> notificationCodes)
        {
            _schedulerService.Cancel(notificationCodes);
        }

        /// <summary>
        /// Parses the history again, separately from Schedule, and logs the settings and the sorted
        /// punches, re-serialized, as one line.
        /// </summary>
        private static void WriteSummaryToLog(MealBreakNotificationInfo info)
        {
            var punches = JsonConvert.DeserializeObject<List<TraPunch>>(info.PunchHistory).OrderBy(p => p.TouchDate).ToList();

            var sb = new StringBuilder("MBSS:Schedule:");

            sb.Append($"TimeWorkedMin:{info.MealBreakTimeWorkedMinimum},");
            sb.Append($"NotifyStart:{info.NotifyBeforeBreak}/{info.NotifyBeforeBreakTime}min,");
            sb.Append($"NotifyStop:{info.NotifyBeforeBreakEnd}/{info.NotifyBeforeBreakEndTime}min,");
            sb.Append($"Duration:{info.MealBreakDuration},");
            sb.Append($"Punches:{JsonConvert.SerializeObject(punches)}");

            LogHost.Default.Info(sb.ToString());
        }
    }
}
