/*
 * Builds the schedule view of one employee from a backend Schedule. The constructor only stores
 * its inputs and display settings. Update then fills the employee fields and groups the shifts
 * into per-day models. Each shift row gets the clock-in and details button settings that are
 * current when Update runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Extensions;
using EmployeeExtensions = Fabric.ViewModels.Extensions.EmployeeExtensions;

namespace Fabric.ViewModels.Schedule;

public class ScheduleEmployeeModel
{
    private readonly ILocalizationService _localizationService;
    private readonly IAppPrefsService _appPrefsService;
    
    private readonly Model.DataObjects.Schedule _schedule;
    private readonly string _clockInButtonText;
    
    public Guid EmployeeId { get; set; }

    public string EmployeeName { get; set; }

    public string EmployeeImage { get; set; }

    public List<ScheduleDayModel> ScheduleDays { get; set; }

    public bool ShowClockInButton { get; set; }
    
    public string NoScheduleText { get; set; }

    public string LastUpdatedText { get; set; }

    public bool ShowDetailsButton { get; set; }

    public string DetailsButtonText { get; set; }

    /// <summary>
    /// Nothing is computed here, so the derived properties stay empty until Update is called.
    /// </summary>
    public ScheduleEmployeeModel(Model.DataObjects.Schedule schedule, string clockInButtonText, bool showClockInButton, string noScheduleText, string lastUpdatedText, ILocalizationService localizationService, IAppPrefsService appPrefsService)
    {
        _schedule = schedule;
        _localizationService = localizationService;
        _clockInButtonText = clockInButtonText;
        _appPrefsService = appPrefsService;
        NoScheduleText = noScheduleText;
        ShowClockInButton = showClockInButton;
        LastUpdatedText = lastUpdatedText;
    }

    public void Update()
    {
        // _schedule.Employee must be non-null here.
        EmployeeId = _schedule.Employee.Id;
        EmployeeImage = string.Empty;
        // The schedule's employee fields are copied into a temporary Employee so the shared name
        // formatting and its preference-driven layout can be reused.
        EmployeeName = EmployeeExtensions.FormatName(new Employee
        {
            EmployeeNumber = _schedule.Employee.Number,
            EmployeeFirstName = _schedule.Employee.FirstName,
            EmployeeMiddleName = _schedule.Employee.MiddleName,
            EmployeeLastName = _schedule.Employee.LastName,
            EmployeeSuffix = _schedule.Employee.Suffix,
        }, _appPrefsService);

        // The group key is only the day of the year, so shifts on the same calendar day of two
        // different years share one group. Sorting first makes each day's date its earliest shift.
        // DetailsButtonText and ShowDetailsButton must be set before Update because their values
        // are copied into each row.
        ScheduleDays = _schedule.Shifts
            .OrderBy(s => s.FromDate) // it's not guaranteed that shifts are sorted on the backend.
            .GroupBy(s => s.FromDate.DayOfYear)
            .Select(s => new ScheduleDayModel(s.Select(y => new ScheduleDaySubItemModel(y, _clockInButtonText, ShowClockInButton, DetailsButtonText, ShowDetailsButton, _localizationService, _appPrefsService)).ToList(), s.First().FromDate, _localizationService))
            .ToList();
    }
}
