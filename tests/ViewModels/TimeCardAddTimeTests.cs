/*
 * Tests adding time to a time card. A location, cost code and start are picked through chooser and
 * picker results, plus a stop when clock-out is on. Saving sends them as created punches, then
 * asks the policy service whether time cards have been processed. AddTimeScreen wires the view
 * model to punch and policy fakes and a real punch calculator on the host clock. It opens the
 * screen for one employee and week. Start and stop validation drives IsSaveEnabled, ErrorText and
 * WarningText.
 */
using Fabric.Services;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Punch.Dto;
using Fabric.Services.Data.TimeCard;
using Fabric.ViewModels;
using Fabric.ViewModels.Utils;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class TimeCardAddTimeTests
{
    static readonly DateTime Day = new(2026, 3, 2);

    class AddTimeScreen
    {
        public ViewModelHost Host = new();
        public Fake<IPunchRemoteDataProvider> Punches = Fake<IPunchRemoteDataProvider>.New();
        /// <summary>
        /// Answered with true so the check made after a save has a reply.
        /// </summary>
        public Fake<IPolicyRemoteDataProvider> Policy = Fake<IPolicyRemoteDataProvider>.New().On("HasTimeCardsProcessed", true);
        public Guid Employee = Guid.NewGuid();
        public TimeCardAddTimeViewModel Vm;

        public AddTimeScreen()
        {
            Vm = new TimeCardAddTimeViewModel(Host.Localization, Host.Session, Host.Prefs, Host.Connectivity.Instance,
                Punches.Instance, Fake<ITimeCardDataProvider>.New().Instance, Policy.Instance, Host.Clock,
                new PunchCalculatorService(Host.Clock));
            var extras = Extras.Create(TimeCardAddTimeViewModel.EmployeeIdArg, Employee);
            extras.Put(Constants.ExtraKeys.FirstDayOfWeek, Day);
            Host.Open(Vm, extras);
        }

        public void Pick(Screen picker, Extras result) => Vm.ScreenDismissed(picker, result.ToJson());

        public void PickDateTime(int tag, DateTime when)
        {
            // Both pickers get the same tag so they set the same field. The date picker supplies
            // the day and the time picker the full date and time.
            var date = Extras.Create("tag", tag);
            date.Put(Constants.ExtraKeys.selectedDate, when.Date);
            Pick(Screen.DatePicker, date);
            var time = Extras.Create("tag", tag);
            time.Put(Constants.ExtraKeys.selectedDate, when);
            Pick(Screen.TimePicker, time);
        }

        /// <summary>Location, cost code and a start, as the user picks them; returns the location.</summary>
        public Guid PickJobAndStart(DateTime start)
        {
            var location = Guid.NewGuid();
            var pick = Extras.Create("locationId", location);
            pick.Put("locationName", "North Yard");
            Pick(Screen.LocationChooser, pick);
            pick = Extras.Create("costCodeId", Guid.NewGuid());
            pick.Put("costCodeName", "Framing");
            Pick(Screen.CostCodeChooser, pick);
            PickDateTime(TimeCardAddTimeViewModel.START, start);
            return location;
        }

        public void SwitchClockOut()
        {
            // The property is flipped before the command runs, so the command sees the new value.
            Vm.ClockOutOn = !Vm.ClockOutOn;
            Vm.ClockOutChangeCommand.Execute(null);
        }
    }

    [Fact]
    public void AddTime_SavesTheStartAndStopAsPunches_AndDismissesForARefresh()
    {
        var screen = new AddTimeScreen();
        var rowKey = Guid.NewGuid();
        screen.Punches.On("SendPunchChanges", new PunchResponseDto { policyRowKey = rowKey });
        var location = screen.PickJobAndStart(Day.AddHours(7));
        screen.SwitchClockOut();
        // A stop 8.5 hours after the start is past the 8-hour warning but within the 14-hour
        // limit, so saving stays allowed.
        screen.PickDateTime(TimeCardAddTimeViewModel.STOP, Day.AddHours(15).AddMinutes(30));

        Assert.True(screen.Vm.IsSaveEnabled);
        screen.Vm.SaveButtonTapCommand.Execute(null);

        var extras = screen.Host.Dismissed(TimeSpan.FromSeconds(10));
        Assert.True(extras.GetBool(TimeCardAddTimeViewModel.ShouldRefreshAfterSave));
        Assert.False(extras.HasExtra(TimeCardAddTimeViewModel.DisplayErrorOnUpdatingTimeCard));
        // Both punches go in one change set, start first, and the location goes on the start
        // punch.
        var changes = (PunchChangeSet)screen.Punches.CallsTo("SendPunchChanges").Single()[0];
        Assert.Equal(new[] { Day.AddHours(7), Day.AddHours(15.5) }, changes.Creates.Select(p => p.PunchTime));
        Assert.All(changes.Creates, p => Assert.Equal(screen.Employee, p.EmployeeId));
        Assert.Equal(location, changes.Creates[0].LocationId);
        // The policy check uses the row key from the punch reply, passed as the fourth argument.
        Assert.Equal(rowKey, (Guid)screen.Policy.CallsTo("HasTimeCardsProcessed").Single()[3]);
    }

    [Fact]
    public void AddTime_NeedsAJobAndAStart_AndWithClockOutAStop()
    {
        var screen = new AddTimeScreen();
        Assert.False(screen.Vm.IsSaveEnabled);

        screen.PickJobAndStart(Day.AddHours(7));
        Assert.True(screen.Vm.IsSaveEnabled);

        // Turning clock-out on without a stop disables saving again, and tapping Save then sends
        // nothing.
        screen.SwitchClockOut();
        Assert.False(screen.Vm.IsSaveEnabled);
        screen.Vm.SaveButtonTapCommand.Execute(null);
        Assert.Empty(screen.Punches.CallsTo("SendPunchChanges"));
    }

    [Fact]
    public void AddTime_StopMustFollowTheStart_WithinTheMaximumSpan()
    {
        var screen = new AddTimeScreen();
        screen.PickJobAndStart(Day.AddHours(7));
        screen.SwitchClockOut();

        // A stop at hour 6 falls before the start at hour 7.
        screen.PickDateTime(TimeCardAddTimeViewModel.STOP, Day.AddHours(6));
        Assert.Equal("You've entered an invalid time", screen.Vm.ErrorText);
        Assert.False(screen.Vm.IsSaveEnabled);

        // The defaults: more than 8 hours warns, more than 14 hours is refused.
        screen.PickDateTime(TimeCardAddTimeViewModel.STOP, Day.AddHours(17));
        // A stop at hour 17 makes a 10-hour span: over 8, so it warns, but saving is still
        // allowed.
        Assert.Equal("Time span is greater than 8 hours", screen.Vm.WarningText);
        Assert.True(screen.Vm.IsSaveEnabled);

        // A stop at hour 22 makes a 15-hour span, past the 14-hour limit.
        screen.PickDateTime(TimeCardAddTimeViewModel.STOP, Day.AddHours(22));
        Assert.Equal("Time span cannot be greater than 14 hours", screen.Vm.ErrorText);
        Assert.False(screen.Vm.IsSaveEnabled);
    }

    [Fact]
    public void AddTime_OfflineSaveOnlyTellsTheUser()
    {
        var screen = new AddTimeScreen();
        screen.PickJobAndStart(Day.AddHours(7));
        // Connectivity drops only after the picks, so the form is complete and only the missing
        // connection blocks the save.
        screen.Host.Connectivity.On("get_HasConnectivity", false);

        screen.Vm.SaveButtonTapCommand.Execute(null);

        Assert.Single(screen.Host.Navigation.CallsTo("ShowSnackbar"));
        Assert.Empty(screen.Punches.CallsTo("SendPunchChanges"));
        // Nothing is sent and the screen stays open; the user only sees the snackbar.
        Assert.Empty(screen.Host.Navigation.CallsTo("Dismiss"));
    }
}
