/*
 * Settings and punch history that the meal break notifier reads when scheduling reminders;
 * PunchHistory holds a JSON list of punches and the time values are minutes.
 */
namespace Fabric.Services
{
    public class MealBreakNotificationInfo
    {
        /// <summary>
        /// In json array format
        /// </summary>
        public string PunchHistory { get; set; }
        public int MealBreakTimeWorkedMinimum { get; set; }
        public bool NotifyBeforeBreak { get; set; }
        public bool NotifyBeforeBreakEnd { get; set; }
        public int NotifyBeforeBreakEndTime { get; set; }
        public int NotifyBeforeBreakTime { get; set; }
        public int MealBreakDuration { get; set; }
    }
}
