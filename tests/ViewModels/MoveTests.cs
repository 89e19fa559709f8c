/*
 * Walks the move screen's steps: identify a JobClock, choose a new location, verify, then confirm,
 * which hands the move to the host in one notification. Identify and location results are fed back
 * through ScreenDismissed as extras JSON. Each Next command advances only when its step has what
 * it needs; otherwise it sets that step's message.
 */
using Fabric.BluetoothLE;
using Fabric.Services;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class MoveTests
{
    static (MoveViewModel Vm, ViewModelHost Host) Open()
    {
        var host = new ViewModelHost();
        // Permission checks always pass, so every step is reachable.
        var permissions = Fake<IPermissionService>.New().On("HasPermission", true);
        var vm = new MoveViewModel(host.Analytics.Instance, new BleImplementation(), host.Clock, host.Localization,
            host.Notifications.Instance, permissions.Instance, host.Session);
        return (host.Open(vm, bind: true), host);
    }

    static string Identified(string serial, Guid? locationId, double battery)
    {
        var extras = Extras.Create("result", "ok");
        extras.Put("jobClockSerial", serial);
        extras.Put("jobClockBattery", battery);
        // Without a location id, the result describes a clock not assigned anywhere.
        if (locationId != null)
        {
            extras.Put("locationId", locationId.Value);
            extras.Put("locationName", "North Yard");
        }
        return extras.ToJson();
    }

    [Fact]
    public void Move_IdentifyChooseVerifyAndConfirm_AsksTheHostToMoveTheClock()
    {
        var (vm, host) = Open();
        var to = Guid.NewGuid();

        vm.IdentifyCommand.Execute(null);
        Assert.Equal(Screen.Identify, host.LastPresented().Screen);
        vm.ScreenDismissed(Screen.Identify, Identified("51234567", Guid.NewGuid(), 3.1));
        Assert.Equal("This JobClock (51234567) is assigned to North Yard", vm.IdentifyMessage);
        // A battery reading of 3.1 shows as OK, while 2.5 in the next test shows as Low.
        Assert.Equal("Battery is OK", vm.IdentifyBatteryMessage);

        vm.IdentifyNextCommand.Execute(null);
        Assert.True(vm.IsAssignVisible);
        vm.AssignCommand.Execute(null);
        Assert.Equal(Screen.MoveLocationChooser, host.LastPresented().Screen);
        var chosen = Extras.Create("locationId", to);
        chosen.Put("locationName", "South Gate");
        vm.ScreenDismissed(Screen.MoveLocationChooser, chosen.ToJson());

        vm.AssignNextCommand.Execute(null);
        Assert.True(vm.IsVerifyVisible);
        // The message names both locations: the one from the identify result and the one just
        // chosen.
        Assert.Equal("The JobClock will be moved from North Yard to South Gate", vm.VerifyMessage);

        vm.VerifyNextCommand.Execute(null);
        Assert.True(vm.IsConfirmVisible);
        // The second argument of Notify is the key-value data the host acts on. The location id is
        // sent in Guid's default string form.
        var data = (IDictionary<string, string>)host.Notifications.CallsTo("Notify").Single()[1];
        Assert.Equal(MoveViewModel.MoveCommandName, data["action"]);
        Assert.Equal("51234567", data["jobClockSerial"]);
        Assert.Equal(to.ToString(), data["locationId"]);
    }

    [Fact]
    public void Move_AnUnassignedClockCannotGoOn_NorAMoveWithoutALocation()
    {
        var (vm, host) = Open();

        vm.ScreenDismissed(Screen.Identify, Identified("51234567", null, 2.5));
        Assert.Equal("Battery is Low", vm.IdentifyBatteryMessage);
        vm.IdentifyNextCommand.Execute(null);
        // An unassigned clock stops the flow at the identify step with this message.
        Assert.Equal("Identify a JobClock to continue", vm.IdentifyMessage);
        Assert.False(vm.IsAssignVisible);

        vm.ScreenDismissed(Screen.Identify, Identified("51234567", Guid.NewGuid(), 3.1));
        vm.IdentifyNextCommand.Execute(null);
        vm.AssignNextCommand.Execute(null);
        // Skipping the location choice keeps the flow at the assign step, and nothing is sent.
        Assert.Equal("Choose a location to continue", vm.AssignMessage);
        Assert.False(vm.IsVerifyVisible);
        Assert.Empty(host.Notifications.CallsTo("Notify"));
    }
}
