/*
 * Tests the schedule screen with the real schedule data service, over a faked remote provider and
 * the host database, so fetched schedules pass through local storage. It checks which shifts are
 * shown and the clock-in screen opened from one. It also checks that a chosen set of employees is
 * stored and used by the next view model opened on the same host.
 */
using Fabric.Core;
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services;
using Fabric.Services.Data.Schedule;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class ScheduleTests
{
    readonly ViewModelHost _host = new();
    readonly Fake<IScheduleRemoteDataProvider> _remote = Fake<IScheduleRemoteDataProvider>.New();

    ScheduleViewModel Open()
    {
        var vm = new ScheduleViewModel(_host.Analytics.Instance, _host.Connectivity.Instance,
            new ScheduleDataService(_remote.Instance, new ScheduleLocalDataProvider(_host.Db), new AsyncUpdater()),
            _host.Clock, _host.Localization, _host.Session, _host.Notifications.Instance, _host.Permissions, _host.Prefs);
        return _host.Open(vm);
    }

    /// <summary>
    /// A week for the signed-in employee, starting on the host clock's date.
    /// </summary>
    Fabric.Model.DataObjects.Schedule MySchedule(params Shift[] shifts) => new()
    {
        Employee = new EmployeeV2 { Id = _host.Prefs.EmployeeGuid, FirstName = "Ann", LastName = "Lee" },
        StartOfWeek = _host.Clock.Now.Date,
        LastUpdated = _host.Clock.Now,
        Shifts = shifts.ToList(),
    };

    /// <summary>
    /// An eight-hour shift, from eight to sixteen hours into the given day, with fresh location and
    /// cost code ids.
    /// </summary>
    static Shift ShiftOn(DateTime day, string location) => new()
    {
        FromDate = day.AddHours(8),
        ToDate = day.AddHours(16),
        Location = new ScheduleLocation { Id = Guid.NewGuid(), Name = location },
        CostCode = new CostCode { Id = Guid.NewGuid(), Name = "Framing" },
    };

    [Fact]
    public void Schedule_ShowsTheComingWeeksShifts_AndClocksInToOne()
    {
        // This permission is what makes the clock-in button appear on a shift.
        _host.Prefs.EmployeePermissions = (long)UserPermissions.CanClockInToSchedule;
        _remote.On("Get", new[] { MySchedule(ShiftOn(DateTime.Today, "North Yard"), ShiftOn(DateTime.Today.AddDays(10), "Later")) }.AsEnumerable());

        var vm = Open();

        // The shift ten days out must be left out, leaving one day with one shift.
        var row = Assert.Single(vm.Items);
        Assert.Equal(_host.Prefs.EmployeeGuid, row.EmployeeId);
        var shift = Assert.Single(Assert.Single(row.ScheduleDays).Shifts);
        Assert.Equal("North Yard", shift.LocationName);
        Assert.True(shift.ShowClockInButton);
        Assert.False(vm.IsLoading);

        vm.ClockInCommand.Execute(new ClockInParameters { LocationId = shift.LocationId, LocationName = shift.LocationName, CostCodeId = shift.CostCodeId, CostCodeName = shift.CostCodeName });

        var (screen, extras) = _host.LastPresented();
        Assert.Equal(Screen.ClockIn, screen);
        Assert.Equal(shift.LocationId.ToString(), extras.GetString("jobsiteGuid"));
        // The clock-in screen must open with the geofence check turned on.
        Assert.True(extras.GetBool("enableInsideGeofence"));
    }

    [Fact]
    public void Schedule_KeepsTheChosenEmployees_AndMarksThoseWithoutASchedule()
    {
        _remote.On("Get", new[] { MySchedule(ShiftOn(DateTime.Today, "North Yard")) }.AsEnumerable());
        var other = Guid.NewGuid();
        var vm = Open();

        vm.ChooseEmployeesCommand.Execute(null);
        Assert.Equal(Screen.EmployeeChoose, _host.LastPresented().Screen);
        // Chosen in the order other, self, yet the next view model must list the signed-in
        // employee first.
        var chosen = Extras.Create("employeeIds", new[] { other, _host.Prefs.EmployeeGuid });
        chosen.Put("employeeNames", new[] { "ED|x|Bob||Ray||null", "ED|x|Ann||Lee||null" });
        vm.ScreenDismissed(Screen.EmployeeChoose, chosen.ToJson());

        var again = Open();

        Assert.Equal(new[] { _host.Prefs.EmployeeGuid, other }, again.Items.Select(i => i.EmployeeId));
        // The other employee has no schedule in the fake's reply, so the row shows this text and
        // no details button.
        Assert.Equal("Schedule not available while offline", again.Items[1].NoScheduleText);
        Assert.False(again.Items[1].ShowDetailsButton);
    }
}
