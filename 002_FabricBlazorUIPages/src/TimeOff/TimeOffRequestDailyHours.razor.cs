/*
 * Builds the per-day rows of a time-off request, labels each with a localized "Week N" header, and
 * reports the summed hours to the parent through TotalHoursChanged. On initialization it reuses
 * the request's stored dates when there are any; otherwise it generates one 8:00, 8-hour row for
 * each day of the request's range. A duration edit recomputes the total and the row's end, and
 * then notifies the parent. A start-time edit moves the start and end without notifying. The
 * parent can call RegenerateWeekGroupList when the range changes, and WeekGroupToDateModel to read
 * the rows back as Date objects.
 */
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel.DataAnnotations;

namespace Fabric.Blazor.UI.Pages.TimeOff;

public partial class TimeOffRequestDailyHours
{
    /// <summary>
    /// One row per requested day, holding that day's start, end, hours and the display text shown
    /// for it.
    /// </summary>
    private class WeekGroupListViewModel
    {
        [Required]
        public DateTime StartDateTimeOffset { get; set; } = DateTime.Now;
        public DateTime EndDateTimeOffset { get; set; } = DateTime.Now;
        public double DurationInHours { get; set; } = 8;
        public string HeaderText { get; set; }
        public string DateDisplay { get; set; }
    }

    [Parameter] public EmployeeRequest Request { get; set; }
    [Parameter] public bool PlanAllowsPartialDays { get; set; }
    [Parameter] public bool IsExistingRequest { get; set; }
    [Parameter] public EventCallback<double> TotalHoursChanged { get; set; }
    [Parameter] public DayOfWeek StartDayOfWeek { get; set; }
    private double _totalHours;
    [Inject] private ILocalizationService LocalizationService { get; set; }
    private DateTime _minTime = DateTime.MinValue;
    private DateTime _maxTime = DateTime.MaxValue;
    private List<WeekGroupListViewModel> _weekGroups = new();


    protected override async Task OnInitializedAsync()
    {
        _weekGroups = Request.Dates.Count > 0
            ? GenerateWeekGroupListExistingRequest(Request.Dates)
            : GenerateWeekGroupListNewRequest(Request.StartDateTime, Request.EndDateTime, Request.IncludeWeekends);

        await base.OnInitializedAsync();
    }

    private async Task DurationInHoursHandler(WeekGroupListViewModel item, double value)
    {
        item.DurationInHours = value;
        // The total is summed over every row, not only the edited one: rows of 8, 8 and 4 hours
        // give 20.
        _totalHours = _weekGroups?.Sum(wg => wg.DurationInHours) ?? 0;
        // The end is derived from the start: a row starting at 8:00 and set to 4 hours ends at
        // 12:00.
        item.EndDateTimeOffset = item.StartDateTimeOffset.AddHours(item.DurationInHours);
        StateHasChanged();
        await TotalHoursChanged.InvokeAsync(_totalHours);
    }

    private void StartTimeHandler(WeekGroupListViewModel item, DateTime value)
    {
        // Keeps the row's calendar date and takes only the hour and minute from the picked value,
        // dropping its seconds. With a Monday 8:00 row and 9:30 picked, the start becomes Monday
        // 9:30, and with 8 hours the end becomes 17:30.
        item.StartDateTimeOffset = item.StartDateTimeOffset.Date.AddHours(value.TimeOfDay.Hours).AddMinutes(value.TimeOfDay.Minutes);
        item.EndDateTimeOffset = item.StartDateTimeOffset.AddHours(item.DurationInHours);
    }

    public async Task RegenerateWeekGroupList(DateTime startDate, DateTime endDate, bool includeWeekends)
    {
        // Replaces all rows, so any hours or start times the user edited are lost.
        _weekGroups = GenerateWeekGroupListNewRequest(startDate, endDate, includeWeekends);
        _totalHours = _weekGroups?.Sum(wg => wg.DurationInHours) ?? 0;
        StateHasChanged();
        await TotalHoursChanged.InvokeAsync(_totalHours);
    }

    public List<Date> WeekGroupToDateModel()
    {
        var output = new List<Date>();

        // Each row becomes a Date with Id set to -1, copying its hours, start and end.
        foreach (var weekGroup in _weekGroups.Where(x => x.GetType() == typeof(WeekGroupListViewModel)).Select(y => y))
            output.Add(new Date { Id = -1, DurationInHours = weekGroup.DurationInHours, StartDateTimeOffset = weekGroup.StartDateTimeOffset, EndDateTimeOffset = weekGroup.EndDateTimeOffset });

        return output;
    }

    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

    private List<WeekGroupListViewModel> GenerateWeekGroupListExistingRequest(List<Date> dateList)
    {
        var weekValue = 1;
        var isFirstWeek = true;
        var processedDates = new HashSet<DateTime>();
        var weekGroups = new List<WeekGroupListViewModel>();
        var startDay = StartDayOfWeek;

        foreach (var dateItem in dateList)
        {
            // Skip Saturdays and Sundays if IncludeWeekends is false
            if (!Request.IncludeWeekends)
            {
                // A stored date is skipped when its start falls on Saturday or its end falls on
                // Sunday.
                if (dateItem.StartDateTimeOffset.DayOfWeek == DayOfWeek.Saturday || dateItem.EndDateTimeOffset.DayOfWeek == DayOfWeek.Sunday)
                {
                    continue;
                }
            }

            // Dates with an identical start are kept only once, at their first occurrence.
            if (!processedDates.Contains(dateItem.StartDateTimeOffset))
            {
                processedDates.Add(dateItem.StartDateTimeOffset);

                // The week number rises on each StartDayOfWeek day except the first kept one. With
                // Monday as the start day, a Wednesday-to-next-Tuesday list puts Wednesday through
                // Sunday in Week 1 and Monday through Tuesday in Week 2. Numbers follow the input
                // order, because filtering and sorting happen afterwards.
                if (dateItem.StartDateTimeOffset.DayOfWeek == startDay)
                {
                    if (!isFirstWeek)
                        weekValue++;
                }

                var headerText = $"{L("Week")} {weekValue}";

                weekGroups.Add(new WeekGroupListViewModel
                {
                    HeaderText = headerText,
                    DateDisplay = dateItem.StartDateTimeOffset.ToString("dddd M/d/yyyy"),
                    StartDateTimeOffset = dateItem.StartDateTimeOffset,
                    EndDateTimeOffset = dateItem.EndDateTimeOffset,
                    DurationInHours = dateItem.DurationInHours
                });

                isFirstWeek = false;
            }
        }

        // Adjust the start and end dates to the whole hour
        var adjustedStartDate = Request.StartDateTime.Date.AddHours(Request.StartDateTime.TimeOfDay.Hours);
        // Minutes are truncated, so a request starting at 8:30 compares against 8:00. Rows
        // starting before the adjusted start or after the adjusted end are removed.
        var adjustedEndDate = Request.EndDateTime.Date.AddHours(Request.EndDateTime.TimeOfDay.Hours);

        // Keep only dates within the range
        weekGroups.RemoveAll(d => d.StartDateTimeOffset < adjustedStartDate || d.StartDateTimeOffset > adjustedEndDate);

        // Ensure the list is sorted properly
        weekGroups = weekGroups.OrderBy(x => x.StartDateTimeOffset).ToList();

        return weekGroups;
    }

    private List<WeekGroupListViewModel> GenerateWeekGroupListNewRequest(DateTime startDateTime, DateTime endDateTime, bool includeWeekends)
    {
        var weekValue = 1;
        var isFirstWeek = true;
        var processedDates = new HashSet<DateTime>();
        var weekGroups = new List<WeekGroupListViewModel>();
        var startDay = StartDayOfWeek;

        // Walks each calendar date from the start to the end, inclusive, ignoring the time of day.
        for (var date = startDateTime.Date; date <= endDateTime.Date; date = date.AddDays(1))
        {
            if (includeWeekends || (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday))
            {
                if (!processedDates.Contains(date))
                {
                    processedDates.Add(date);

                    if (date.DayOfWeek == startDay)
                    {
                        if (!isFirstWeek)
                            weekValue++;
                    }

                    var headerText = $"{L("Week")} {weekValue}";

                    weekGroups.Add(new WeekGroupListViewModel
                    {
                        HeaderText = headerText,
                        DateDisplay = date.ToString("dddd M/d/yyyy"),
                        StartDateTimeOffset = new DateTime(date.Year, date.Month, date.Day, 8, 0, 0),
                        EndDateTimeOffset = new DateTime(date.Year, date.Month, date.Day, 8, 0, 0).AddHours(8),
                        DurationInHours = 8
                    });

                    isFirstWeek = false;
                }
            }
        }

        // For new requests, compare against 8:00 on the start and end dates
        var adjustedStartDate = IsExistingRequest ? startDateTime : startDateTime.Date.AddHours(8);
        // For new requests, both bounds are set to 8:00 so every generated 8:00 row in the range
        // survives. For existing requests the raw times are used, so a start at 9:00 removes the
        // first day's 8:00 row.
        var adjustedEndDate = IsExistingRequest ? endDateTime : endDateTime.Date.AddHours(8);

        // Keep only dates within the range
        weekGroups.RemoveAll(d => d.StartDateTimeOffset < adjustedStartDate || d.StartDateTimeOffset > adjustedEndDate);

        // Ensure the list is sorted properly
        weekGroups = weekGroups.OrderBy(x => x.StartDateTimeOffset).ToList();

        return weekGroups;
    }
}
