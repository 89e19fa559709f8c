/*
 * Checks how the time clock screen responds to clock state reports, and which screens its commands
 * present. Each test uses a fresh host. UpdateClockedInState supplies the state, its time, the
 * location and cost code names and the location id. The tests then read the screen's text and
 * visibility properties back. Commands are checked through the last Present call recorded on the
 * navigation fake, or by the absence of one.
 */
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services;
using Fabric.ViewModels;
using Fabric.ViewModels.Utils;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class TimeClockTests
{
    /// <summary>
    /// Builds a new host on each call, so tests share no state; arrange runs after the default
    /// permission and meal policy are set and before the screen is built, so its settings are in
    /// place from the start.
    /// </summary>
    static (TimeClockViewModel Vm, ViewModelHost Host) Open(Action<ViewModelHost> arrange = null)
    {
        var host = new ViewModelHost();
        host.Prefs.EmployeePermissions = (long)UserPermissions.CanViewElapsedTime;
        host.NativeData.On("UserHasMealPolicy", true);
        arrange?.Invoke(host);
        // An accurate position status is what the first test expects to see as the solid icon.
        var position = Fake<IPositionService>.New().On("get_Status", PositionServiceStatus.Accurate);
        var vm = new TimeClockViewModel(host.Localization, host.Session, host.Prefs, host.NativeData.Instance,
            host.Permissions, host.Clock, host.Notifications.Instance, host.Analytics.Instance, position.Instance);
        return (host.Open(vm), host);
    }

    [Fact]
    public void TimeClock_ShowsTheReportedShiftAndClocksOut()
    {
        var (vm, host) = Open();
        var location = Guid.NewGuid();

        // Clocked in 90 minutes and 5 seconds before now, which the screen renders as 1h 30m 5s.
        vm.UpdateClockedInState(ClockState.ClockedIn, host.Clock.Now.AddMinutes(-90).AddSeconds(-5), "North Yard", "Framing", location);

        Assert.Equal("In", vm.ClockedInStateText);
        Assert.True(vm.IsClockedInStateVisible);
        Assert.True(vm.IsElapsedTimeVisible);
        Assert.Equal("1h 30m 5s", vm.ElapsedTimeText);
        Assert.Equal("North Yard", vm.LocationText);
        Assert.Equal("Framing", vm.CostCodeText);
        Assert.True(vm.IsStopEnabled);
        Assert.False(vm.IsStopOverrideVisible);
        Assert.Equal(PositionIcon.Solid, vm.PositionIcon);

        // Clocking out from a plain clocked-in state presents the clock-out screen with no
        // isOverride extra.
        vm.ClockOutCommand.Execute(null);
        var (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.ClockOut, screen);
        Assert.False(extras.HasExtra("isOverride"));
    }

    [Fact]
    public void TimeClock_AnOlderReportDoesNotReplaceTheState()
    {
        var (vm, host) = Open();
        // A report five minutes old comes first; the next one is sixty minutes old, so it is older
        // and must not replace the state.
        vm.UpdateClockedInState(ClockState.ClockedOut, host.Clock.Now.AddMinutes(-5), null, null, Guid.Empty);

        vm.UpdateClockedInState(ClockState.ClockedIn, host.Clock.Now.AddMinutes(-60), "North Yard", "Framing", Guid.NewGuid());

        Assert.Equal(ClockState.ClockedOut, vm.ClockState);
        Assert.Equal("Out", vm.ClockedInStateText);
        Assert.Equal(string.Empty, vm.ElapsedTimeText);
    }

    [Fact]
    public void TimeClock_ClockedOutOffersGoAndTheStopOverride_AndShowsTheDefaults()
    {
        var (vm, host) = Open(h =>
        {
            // The location default is on and the cost code default is off, though both have names;
            // only the enabled one yields text, and one enabled default is enough for
            // IsDefaultSet.
            h.Prefs.DefaultLocationEnabled = true;
            h.Prefs.DefaultLocationName = "North Yard";
            h.Prefs.DefaultCostCodeEnabled = false;
            h.Prefs.DefaultCostCodeName = "Framing";
        });
        vm.UpdateClockedInState(ClockState.ClockedOut, host.Clock.Now.AddHours(-1), null, null, Guid.Empty);

        Assert.Equal("Default Location: North Yard", vm.DefaultLocationText);
        Assert.Equal(string.Empty, vm.DefaultCostCodeText);
        Assert.True(vm.IsDefaultSet);

        // While clocked out, plain clock-out presents nothing; the override command below is what
        // reaches the clock-out screen.
        vm.ClockOutCommand.Execute(null);
        Assert.Empty(host.Navigation.CallsTo("Present"));

        vm.ClockInCommand.Execute(null);
        var (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.ClockIn, screen);
        Assert.Equal("Time Clock Screen", extras.GetString("clockInAnalyticsFeature"));

        vm.ClockOutOverrideCommand.Execute(null);
        (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.ClockOut, screen);
        Assert.True(extras.GetBool("isOverride"));
    }

    [Fact]
    public void TimeClock_MealBreakStartsOnTheMealCode_AndEndsBackOnThePriorJob()
    {
        var (vm, host) = Open();
        var location = Guid.NewGuid();
        vm.UpdateClockedInState(ClockState.ClockedIn, host.Clock.Now.AddHours(-4), "North Yard", "Framing", location);

        vm.MealBreakCommand.Execute(null);
        var (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.MealBreak, screen);
        // Both ids are passed as upper-case strings: the meal break cost code constant and the
        // current location.
        Assert.Equal(Constants.MealBreakCostCodeGuid.ToString().ToUpper(), extras.GetString("activityGuid"));
        Assert.Equal(location.ToString().ToUpper(), extras.GetString("jobsiteGuid"));

        var priorCostCode = Guid.NewGuid();
        // The prior location and cost code are stored before the meal break state arrives, so
        // ending the break can return to the prior job.
        vm.SetMealBreakInfo(new MealBreakInfo { PriorLocationGuid = location, PriorCostCodeGuid = priorCostCode });
        // No location name is reported during the break, so the location text is empty.
        vm.UpdateClockedInState(ClockState.OnMealBreak, host.Clock.Now.AddMinutes(-10), null, null, location);
        Assert.Equal("End Meal Break", vm.MealBreakButtonText);
        Assert.Equal(string.Empty, vm.LocationText);

        // The same command now ends the break, and the activity sent is the prior cost code rather
        // than the meal code.
        vm.MealBreakCommand.Execute(null);
        (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.MealBreak, screen);
        Assert.True(extras.HasExtra("isEndingMealBreak"));
        Assert.Equal(priorCostCode.ToString().ToUpper(), extras.GetString("activityGuid"));
    }

    [Fact]
    public void TimeClock_DetailsToggleOnlyOnTheClock()
    {
        var (vm, host) = Open();
        // Not clocked in yet, so toggling leaves the panel hidden.
        vm.ToggleTimeDetailsCommand.Execute(null);
        Assert.Equal(ClockedInDetailState.DetailsPanelHidden, vm.ClockedInDetailState);

        vm.UpdateClockedInState(ClockState.ClockedIn, host.Clock.Now.AddHours(-1), "North Yard", "Framing", Guid.NewGuid());
        vm.ToggleTimeDetailsCommand.Execute(null);
        Assert.Equal(ClockedInDetailState.TapToHideDetails, vm.ClockedInDetailState);

        // The fragment animates the panel in and reports it shown; the next tap hides it.
        vm.ClockedInDetailState = ClockedInDetailState.DetailsPanelShowing;
        vm.ToggleTimeDetailsCommand.Execute(null);
        Assert.Equal(ClockedInDetailState.TapToExpandDetails, vm.ClockedInDetailState);
    }

    [Fact]
    public void TimeClock_SyncAsksTheHost_AndShowsTheSyncState()
    {
        var (vm, host) = Open();

        // Sync is marked needed, with the last sync thirty minutes ago, which gives the Updated
        // text.
        vm.SetSyncState(true, host.Clock.Now.AddMinutes(-30));
        // Three employees, one location and two cost codes, as the title and subtitle read back.
        vm.SetClockedInStateForOthers(3, 1, 2);
        vm.SyncCommand.Execute(null);

        Assert.True(vm.IsSyncNeeded);
        Assert.Contains(vm.LocalizedSyncWord, vm.SyncNeededText);
        Assert.StartsWith("Updated ", vm.LastSyncDateText);
        Assert.Equal("3 employees clocked in", vm.OthersClockedInTitle);
        Assert.Equal("at 1 location for 2 cost codes", vm.OthersClockedInSubtitle);
        // The sync command goes out through the notification fake; its second argument is the data
        // dictionary carrying the action.
        var data = (IDictionary<string, string>)host.Notifications.CallsTo("Notify").Single()[1];
        Assert.Equal("sync", data["action"]);
    }
}
