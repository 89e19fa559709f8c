/*
 * A fragment that receives the last sync date and four clocked-in counts for others.
 */
namespace Mobile.AndroidOS.Views
{
    public interface IClockForFragment
    {
        void SetSyncState(Java.Util.Date lastSyncDate);
        void SetClockedInStateForOthers(int employeeCount, int locationCount, int costCodeCount, int mealBreakCount);
    }
}
