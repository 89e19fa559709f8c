/*
 * Pushes clock state, sync status, counts for others and meal-break info to the time clock
 * fragment; dates arrive as Java.Util.Date.
 */
using Com.Mitato.Mobile.Dotnet;

namespace Mobile.AndroidOS.Views
{
    public interface ITimeClockFragment
    {
        void SetClockedInState(string clockState, Java.Util.Date touchDate, string locationDescription, string costCodeDescription, string locationId);
        void SetSyncState(bool isSyncNeeded, Java.Util.Date lastSyncDate);
        void SetClockedInStateForOthers(int employeeCount, int locationCount, int costCodeCount);
        void SetMealBreakInfo(MealBreakInfo info);
    }
}
