/*
 * Takes log-in, log-out and clock events, each carrying a MealBreakNotificationInfo, for
 * meal-break notifications.
 */
namespace Fabric.Services
{
    public interface IMealBreakNotifierService
    {
		void HandleUserLogIn(MealBreakNotificationInfo info);
		void HandleUserLogOut(MealBreakNotificationInfo info);
		void HandleUserClockEvent(MealBreakNotificationInfo info);
    }
}
