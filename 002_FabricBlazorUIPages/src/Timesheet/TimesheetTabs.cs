namespace Fabric.Blazor.UI.Pages.Timesheet
{
    /// <summary>
    /// The tabs of the timesheet page, in tab-strip order: the value is the tab index, and the name
    /// travels in the targetTab/sourceTab query values.
    /// </summary>
    public enum TimesheetTabs
    {
        MyTimesheet = 0,
        Timesheets = 1
    }
}
