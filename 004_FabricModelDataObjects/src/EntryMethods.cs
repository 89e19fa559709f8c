namespace Fabric.Model.DataObjects;

/// <summary>
/// Multiple is set apart at 100 from the single methods, which count up from 0.
/// </summary>
public enum EntryMethods
{
    Timecards = 0,
    Timesheets = 1,
    Multiple = 100,
    // Second names the Blazor pages (002) use: punch-based employees (time cards, time clock) and
    // hours-based ones (timesheets).
    None = Timecards,
    Timeclock = Timecards,
    Simple = Timesheets,
    Historical = Timesheets
}
