/*
 * Builds the display model for one employee's time cards over a date range. It groups all time
 * records of the given cards by calendar day, sums regular, overtime and unpaid break hours for
 * the range, and creates one TimeCardItemDay per day with that day's records sorted by start time.
 * It also decides whether time can be added, edited or deleted by combining the screen's editing
 * flag, the closed and approved state of the cards, daily approvals and the user's permissions.
 * The DateOnly constructor converts both dates to midnight and forwards to the DateTime one.
 */
using Fabric.Model.DataObjects;
using Fabric.ViewModels.Extensions;
using Fabric.Services;
using Fabric.Services.Interfaces;

namespace Fabric.ViewModels;

public class TimeCardItem
{
    public string EmployeeName { get; }
    public Guid EmployeeId { get; }
    public string LastUpdated { get; }
    public List<TimeCardItemDay> Days { get; }
    public TimeCardHours RegularHours { get; }
    public TimeCardHours Overtime1Hours { get; }
    public TimeCardHours Overtime2Hours { get; }
    public TimeCardHours TotalHours { get; }
    public TimeCardHours BreakHours { get; }
    public string RegularHoursLabel { get; }
    public string Overtime1HoursLabel { get; }
    public string Overtime2HoursLabel { get; }
    public string TotalHoursLabel { get; }
    public string BreakHoursLabel { get; }
    public string AddTimeLabel { get; }
    public string ApprovedLabel { get; }
    public bool ShowAddTimeButton { get; }
    public bool ShowClosedLabel { get; private set; }
    public bool ShowApprovedLabel { get; private set; }
    public bool IsNextWeekAvailable { get; }

    public TimeCardItem(IEnumerable<TimeCard> timeCards, DateOnly startDate, DateOnly stopDate, string employeeName, Guid employeeId, ILocalizationService localizationService, IAppPrefsService appPrefsService, IUserPermissionService userPermissionService, bool userHasMealPolicy = false, bool screenAllowsEditing = false)
        : this(timeCards, startDate.ToDateTime(TimeOnly.MinValue), stopDate.ToDateTime(TimeOnly.MinValue), employeeName, employeeId, localizationService, appPrefsService, userPermissionService, userHasMealPolicy, screenAllowsEditing)
    {
       
    }

    public TimeCardItem(IEnumerable<TimeCard> timeCards, DateTime startDate, DateTime stopDate, string employeeName, Guid employeeId, ILocalizationService localizationService, IAppPrefsService appPrefsService, IUserPermissionService userPermissionService, bool userHasMealPolicy = false, bool screenAllowsEditing = false)
    {
        // The stop date is exclusive, so Monday to the following Monday gives 7 days, while equal
        // dates still give one day. TotalDays is truncated. A stop date before the start gives a
        // negative count, which Enumerable.Range rejects with ArgumentOutOfRangeException.
        var numDays = 1;
        if (stopDate != startDate)
        {
            var totalDays = (stopDate - startDate).TotalDays;
            numDays = (int)totalDays;
        }
        // This query is lazy, so every Sum below and the Days projection run it again. Records are
        // matched by calendar date against startDate plus i days, which requires startDate to be
        // at midnight, as the DateOnly overload supplies.
        var days = Enumerable.Range(0, numDays).Select(i => startDate.AddDays(i)).Select(d => timeCards.SelectMany(t => t.TimeRecords).Where(r => r.Date.Date == d));
        var regularHours = days.Sum(records => records.Sum(record => record.Reg ?? 0));
        var overtime1Hours = days.Sum(records => records.Sum(record => record.OT1 ?? 0));
        var overtime2Hours = days.Sum(records => records.Sum(record => record.OT2 ?? 0));
        var breakHours = days.Sum(records => records.Sum(record => record.Break ?? 0));
        // Break hours are reported separately and left out of the total, just as each day's Total
        // leaves them out.
        var total = regularHours + overtime1Hours + overtime2Hours;

        RegularHours = new TimeCardHours(regularHours,localizationService);
        TotalHours = new TimeCardHours(total,localizationService);
        Overtime1Hours = new TimeCardHours(overtime1Hours,localizationService);
        Overtime2Hours = new TimeCardHours(overtime2Hours,localizationService);
        BreakHours = new TimeCardHours(breakHours,localizationService);
        RegularHoursLabel = localizationService.Localize("Reg");
        TotalHoursLabel = localizationService.Localize("Total");
        Overtime1HoursLabel = localizationService.Localize("OT1");
        Overtime2HoursLabel = localizationService.Localize("OT2");
        BreakHoursLabel = localizationService.Localize("Unp");
        // Name and id come from the first card's employee when there is one; otherwise the
        // constructor arguments are used.
        EmployeeName = timeCards.FirstOrDefault()?.Employee?.FormatName(appPrefsService) ?? employeeName;
        EmployeeId = timeCards.FirstOrDefault()?.Employee?.EmployeeId ?? employeeId;
        AddTimeLabel = localizationService.Localize("Add Time");
        ApprovedLabel = localizationService.Localize("Approved");
        var isClosed = ShowClosedLabel = timeCards.Any(t => t.IsClosed);
        ShowApprovedLabel = timeCards.Any(t => t.IsApproved);
        // True only when no card is approved. Editing also requires the screen to allow it and no
        // card to be closed, and adding/editing and deleting each still need their own permission.
        var onlyApprovedTimecards = timeCards.Any(t => t.IsApproved) switch
        {
            true => false,
            false => true
        };
        var showEmployeeEditing = (screenAllowsEditing && !isClosed) && onlyApprovedTimecards;
        var canEditTimeRecords = showEmployeeEditing && userPermissionService.CanAddAndEditTimeCards;
        var canDeleteTimeRecords = showEmployeeEditing && userPermissionService.CanDeleteTimeRecords;
        ShowAddTimeButton = canEditTimeRecords;
        var firstTimecard = timeCards.FirstOrDefault()?.LastUpdated;

        // With no cards, the next week is treated as available; otherwise only the first card's
        // flag is read.
        IsNextWeekAvailable = !timeCards.Any() || timeCards.First().IsNextWeekAvailable;

        LastUpdated = firstTimecard.HasValue ? localizationService.Localize("Current as of: {0}", localizationService.DurationSinceTime(firstTimecard.Value)) : null;

        var daysWithApprovals = timeCards.SelectMany(t => t.DailyApprovals);
        // A record is editable or deletable only if the card-level checks pass, it is not an
        // external punch marker, and its date has no daily approval. Each day also receives the
        // approval flag for its own date.
        Days =
            days.Select((records, idx) => new TimeCardItemDay(
                    records.OrderBy(r => r.StartTime)
                        .Select(record => new TimeCardItemRecord(record, localizationService, appPrefsService, EmployeeId, canEditTimeRecords && record.Type != TimeRecordType.ExternalPunchMarker && !daysWithApprovals.Any(d => d.Date == record.Date.Date), canDeleteTimeRecords && record.Type != TimeRecordType.ExternalPunchMarker && !daysWithApprovals.Any(d => d.Date == record.Date.Date)))
                        .ToList(),
                    new TimeCardHours(Total(records), localizationService),
                    startDate.AddDays(idx),
                    localizationService,
                    EmployeeId,
                    userHasMealPolicy,
                    daysWithApprovals.Any(d => d.Date == startDate.AddDays(idx).Date)
                )
            ).ToList();
    }

    /// <summary>
    /// Sums regular and both overtime hours per record, treating missing values as 0, so a day with
    /// no records totals 0.
    /// </summary>
    private static double? Total(IEnumerable<TimeRecord> records) => records.Sum(r => (r.Reg ?? 0) + (r.OT1 ?? 0) + (r.OT2 ?? 0));
}
