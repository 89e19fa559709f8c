/*
 * Tests the clock-for screen, which clocks another employee in or out. Choices arrive as chooser
 * results fed through ScreenDismissed, and the outcome is read from the screen presented or the
 * prompt shown. Clocking in needs an employee, location and cost code, while clocking out needs
 * only the employee. A viewset with no locations blocks both. Reusing one host across two Open
 * calls shows the chosen job is stored and restored.
 */
using Fabric.Services;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class ClockForTests
{
    /// <summary>
    /// Passing an existing host lets a second view model share the first one's stored settings and
    /// fakes.
    /// </summary>
    static (ClockForViewModel Vm, ViewModelHost Host) Open(ViewModelHost host = null)
    {
        host ??= new ViewModelHost();
        var device = Fake<IDeviceInfoService>.New().On("get_Platform", Fabric.Services.DevicePlatform.Android);
        var vm = new ClockForViewModel(host.Localization, host.Prefs, host.NativeData.Instance, device.Instance,
            host.Analytics.Instance, host.Permissions, host.Session);
        return (host.Open(vm), host);
    }

    static void Choose(ClockForViewModel vm, Guid employee, Guid location, Guid costCode)
    {
        // The chooser reply carries the ids and a name string, passed as it stands, for the view
        // model to parse.
        var pick = Extras.Create("employeeIds", new[] { employee });
        pick.Put("employeeNames", new[] { "x|y|Ann||Lee|" });
        vm.ScreenDismissed(Screen.EmployeeCrewChooser, pick.ToJson());
        // Guid.Empty skips that chooser, leaving the location or cost code unset.
        if (location != Guid.Empty)
        {
            pick = Extras.Create("locationId", location);
            pick.Put("locationName", "North Yard");
            vm.ScreenDismissed(Screen.LocationChooser, pick.ToJson());
        }
        if (costCode != Guid.Empty)
        {
            pick = Extras.Create("costCodeId", costCode);
            pick.Put("costCodeName", "Framing");
            vm.ScreenDismissed(Screen.CostCodeChooser, pick.ToJson());
        }
    }

    [Fact]
    public void ClockFor_ClocksTheChosenEmployeeInAtTheChosenJob()
    {
        var (vm, host) = Open();
        var (employee, location, costCode) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        Choose(vm, employee, location, costCode);
        Assert.Equal("North Yard", vm.LocationLabelText);

        vm.ClockInCommand.Execute(null);

        var (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.ClockForConfirm, screen);
        Assert.True(extras.GetBool("isClockInFor"));
        // Ids are expected as upper-case strings, not in Guid.ToString's default lower case.
        Assert.Equal(employee.ToString().ToUpper(), extras.GetString("employeeGuid"));
        Assert.Equal(location.ToString().ToUpper(), extras.GetString("jobsiteGuid"));
        Assert.Equal(costCode.ToString().ToUpper(), extras.GetString("activityGuid"));
        // The date is compared with the real DateTime.Today, not the host's clock.
        Assert.StartsWith(DateTime.Today.ToString("yyyy-MM-dd"), extras.GetString("selectedDate"));
    }

    [Fact]
    public void ClockFor_ClockInNeedsALocationAndCostCode_ClockOutOnlyTheEmployee()
    {
        var (vm, host) = Open();
        Choose(vm, Guid.NewGuid(), Guid.NewGuid(), Guid.Empty);

        vm.ClockInCommand.Execute(null);
        // The second argument of ShowPrompt is the message, and no confirmation screen may follow.
        Assert.Equal("Choose cost code", (string)host.Navigation.CallsTo("ShowPrompt").Single()[1]);
        Assert.Empty(host.Navigation.CallsTo("Present"));

        vm.ClockOutCommand.Execute(null);
        var (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.ClockForConfirm, screen);
        Assert.False(extras.GetBool("isClockInFor"));
    }

    [Fact]
    public void ClockFor_WithNoLocationsNobodyCanBeClocked()
    {
        var host = new ViewModelHost();
        // A location count of zero puts the screen in the no-locations state, whose label is None.
        host.NativeData.On("FetchLocationCount", (int?)0);
        var (vm, _) = Open(host);
        Choose(vm, Guid.NewGuid(), Guid.Empty, Guid.NewGuid());

        Assert.Equal("None", vm.LocationLabelText);
        vm.ClockInCommand.Execute(null);
        vm.ClockOutCommand.Execute(null);
        // Neither a prompt nor a screen appears: in this state both buttons do nothing.
        Assert.Empty(host.Navigation.CallsTo("Present"));
        Assert.Empty(host.Navigation.CallsTo("ShowPrompt"));
    }

    [Fact]
    public void ClockFor_RemembersTheChosenJobForTheNextVisit()
    {
        var host = new ViewModelHost();
        var (employee, location, costCode) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // These fakes answer the lookups the second view model makes to turn the stored ids back
        // into labels.
        host.NativeData
            .On("FetchEmployeesInViewset", new List<Fabric.Model.DataObjects.Employee>
            {
                new() { EmployeeId = employee, EmployeeFirstName = "Ann", EmployeeLastName = "Lee" }
            })
            .On("FetchLocation", new Fabric.Model.DataObjects.LocationDetail { Name = "North Yard" })
            .On("FetchCostCode", new Fabric.Model.DataObjects.CostCodeDetail { Description = "Framing" })
            .On("LocationViewsetIncludesCostCode", true);
        var (first, _) = Open(host);
        Choose(first, employee, location, costCode);

        var (again, _) = Open(host);

        Assert.Equal(first.EmployeeCrewLabelText, again.EmployeeCrewLabelText);
        Assert.Equal("North Yard", again.LocationLabelText);
        Assert.Equal("Framing", again.CostCodeLabelText);
    }
}
