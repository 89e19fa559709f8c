/*
 * Checks the time card screen against a real time card data provider over an in-memory database,
 * with fakes for the remote time cards, punches, pay periods, approvals and policy. Each test
 * builds its screen through Open. Open seeds one eight-hour record and waits for the first load.
 * The tests then run commands and read back what the fakes recorded, polling with a ten-second
 * limit wherever the screen's work may finish later.
 */
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services;
using Fabric.Services.Data.Approval;
using Fabric.Services.Data.PayPeriod;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Punch.Dto;
using Fabric.Services.Data.TimeCard;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class TimeCardTests
{
    readonly ViewModelHost _host = new();
    readonly Fake<ITimeCardRemoteDataProvider> _remote = Fake<ITimeCardRemoteDataProvider>.New();
    readonly Fake<IPunchRemoteDataProvider> _punches = Fake<IPunchRemoteDataProvider>.New();
    /// <summary>
    /// HasTimeCardsProcessed always answers true, and its recorded calls let the delete test read
    /// the row key passed to it.
    /// </summary>
    readonly Fake<IPolicyRemoteDataProvider> _policy = Fake<IPolicyRemoteDataProvider>.New().On("HasTimeCardsProcessed", true);
    static readonly DateTime ThisWeek = new(2026, 3, 2);

    TimeCardViewModel Open()
    {
        // Wednesday 4 March 2026 in a week that starts on Monday.
        _host.Prefs.StartDayOfWeek = DayOfWeek.Monday;
        // The two permission flags are combined into the long the preferences store, granting both
        // viewing and deleting.
        _host.Prefs.EmployeePermissions = (long)(UserPermissions.CanViewTimeCard | UserPermissions.CanDeleteTimeRecords);
        // Every fetch returns the same card, with one record on the day after ThisWeek, whatever
        // week is asked for.
        _remote.On("GetLiveTimeCards", _ => new List<TimeCard> { Card(ThisWeek.AddDays(1)) });
        // Pay periods come back as an empty list; the approval fake answers defaults.
        var data = new TimeCardDataProvider(new TimeCardLocalDataProvider(_host.Db), _remote.Instance,
            Fake<IPayPeriodRemoteDataProvider>.New().On("Get", new List<PayPeriod>()).Instance,
            Fake<IApprovalRemoteDataProvider>.New().Instance, _host.Clock, _host.Connectivity.Instance);
        var vm = new TimeCardViewModel(_host.Analytics.Instance, _host.Connectivity.Instance, data, _punches.Instance,
            _policy.Instance, _host.Clock, _host.Localization, _host.Session, _host.Prefs, _host.Permissions, _host.NativeData.Instance);
        // Opened without Bind, so only Setup and InitialUpdate run before the wait.
        _host.Open(vm);
        WaitLoaded(vm);
        return vm;
    }

    /// <summary>
    /// The employee id matches the signed-in employee in the preferences, and the record spans 7:00
    /// to 15:00 with Reg set to 8, the hours the first test reads back.
    /// </summary>
    TimeCard Card(DateTime day) => new()
    {
        Employee = new Employee { EmployeeId = _host.Prefs.EmployeeGuid, EmployeeFirstName = "Ann", EmployeeLastName = "Lee" },
        StartOfWeek = ThisWeek,
        TimeRecords = new List<TimeRecord>
        {
            new() { TimeRecordId = Guid.NewGuid(), Date = day, StartTime = day.AddHours(7), StopTime = day.AddHours(15), Reg = 8, Type = TimeRecordType.TimeRecord, LocationName = "North Yard" }
        },
    };

    static void WaitLoaded(TimeCardViewModel vm)
    {
        // Polls every 20 ms for up to ten seconds until the loading and busy flags clear and at
        // least one item exists; on timeout it returns quietly and the test's assertions report
        // the failure.
        var until = DateTime.UtcNow.AddSeconds(10);
        while ((vm.IsLoading || vm.IsBusyVisible || vm.Items.Count == 0) && DateTime.UtcNow < until)
        {
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void TimeCard_ShowsThisWeeksCard_AndStepsBackThroughFiveWeeks()
    {
        var vm = Open();

        Assert.Equal("Mar 2 – Mar 8", vm.WeekDescription);
        var card = Assert.Single(vm.Items);
        Assert.Equal(8, card.RegularHours.TotalTime);
        Assert.False(vm.CanShowNextWeek);

        // Each press steps back seven days; five presses reach the earliest week allowed, and the
        // sixth must leave the week unchanged.
        for (var i = 0; i < 6; i++)
        {
            vm.ShowPreviousWeekCommand.Execute(null);
        }
        Assert.Equal("Jan 26 – Feb 1", vm.WeekDescription);
        Assert.False(vm.CanShowPreviousWeek);
        Assert.True(vm.CanShowNextWeek);
        // The only record lies in ThisWeek, so the earliest week shows zero regular hours.
        Assert.True(vm.Items[0].RegularHours.IsZeroTotalTime);
    }

    [Fact]
    public void TimeCard_DeletingAConfirmedRecordDeletesItsPunches_AndReloads()
    {
        var vm = Open();
        var rowKey = Guid.NewGuid();
        // The row key the delete returns must be handed on to the processed check.
        _punches.On("DeletePunches", new PunchResponseDto { policyRowKey = rowKey });
        // A true prompt answer stands for the user confirming the delete.
        _host.Navigation.On("ShowPrompt", true);
        var (start, stop) = (Guid.NewGuid(), Guid.NewGuid());

        vm.DeleteTimeCommand.Execute(new TimeRecordEventArgs { EmployeeId = _host.Prefs.EmployeeGuid, StartPunchId = start, StopPunchId = stop, Type = "Normal" });
        var until = DateTime.UtcNow.AddSeconds(10);
        // A second fetch marks the reload after the delete; the first came from Open.
        while (_remote.CallsTo("GetLiveTimeCards").Count < 2 && DateTime.UtcNow < until)
        {
            Thread.Sleep(20);
        }
        WaitLoaded(vm);

        var delete = _punches.CallsTo("DeletePunches").Single();
        // The order is employee, start punch, week start, week end, then stop punch; the end is
        // seven days minus one minute after ThisWeek, the last minute of the week.
        Assert.Equal(new object[] { _host.Prefs.EmployeeGuid, start, ThisWeek, ThisWeek.AddDays(7).AddMinutes(-1), stop }, delete);
        // The row key is the fourth argument of the processed check.
        Assert.Equal(rowKey, (Guid)_policy.CallsTo("HasTimeCardsProcessed").Single()[3]);
        Assert.Equal(2, _remote.CallsTo("GetLiveTimeCards").Count);
    }

    [Fact]
    public void TimeCard_DeleteIsNotSentUnlessConfirmed()
    {
        var vm = Open();
        _host.Navigation.On("ShowPrompt", false);

        vm.DeleteTimeCommand.Execute(new TimeRecordEventArgs { EmployeeId = _host.Prefs.EmployeeGuid, StartPunchId = Guid.NewGuid(), Type = "Normal" });

        // Checked straight after Execute with no wait: the prompt was shown once and no delete
        // reached the punch fake.
        Assert.Single(_host.Navigation.CallsTo("ShowPrompt"));
        Assert.Empty(_punches.CallsTo("DeletePunches"));
    }
}
