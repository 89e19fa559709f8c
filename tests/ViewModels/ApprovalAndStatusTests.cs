/*
 * Drives two screens through their view models with faked services. The signature step must send
 * an approval with exact arguments and return the result on dismissal. The clock-for-status list
 * must pass on only the right employees to clock out.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Approval;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class ApprovalAndStatusTests
{
    /// <summary>A drawn signature as the pad hands it over.</summary>
    class Signature : Splat.IBitmap
    {
        /// <summary>
        /// Ignores format and quality and writes a fixed four-byte header, so the image the
        /// signature screen sends is predictable.
        /// </summary>
        public Task Save(Splat.CompressedBitmapFormat format, float quality, Stream target) =>
            target.WriteAsync(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }).AsTask();
    }

    [Fact]
    public void ApprovalSignature_SendsTheSignedApproval_AndReturnsTheNewState()
    {
        var host = new ViewModelHost();
        var approvals = Fake<IApprovalRemoteDataProvider>.New()
            .On("LegacyChangePayPeriodApproval", new ChangeApproval { IsEmployeeApproved = true });
        var device = Fake<IDeviceInfoService>.New().On("get_Platform", Fabric.Services.DevicePlatform.Android);
        var vm = new ApprovalSignatureViewModel(host.Analytics.Instance, host.Localization, host.Session, device.Instance,
            host.Connectivity.Instance, approvals.Instance, host.Prefs);
        var extras = Extras.Create("selectedPayPeriod", ApprovalPayPeriod.Previous.ToString());
        extras.Put("approvalType", ApprovalType.MyTimeCard.ToString());
        host.Open(vm, extras);

        // Submitting before the pad reports that signing has started must send nothing.
        vm.SubmitCommand.Execute(new Signature());
        Assert.Empty(approvals.CallsTo("LegacyChangePayPeriodApproval"));

        vm.HasSigningStarted = true;
        vm.SubmitCommand.Execute(new Signature());

        var call = approvals.CallsTo("LegacyChangePayPeriodApproval").Single();
        // The arguments are compared in call order. The approval type comes in as MyTimeCard but
        // must go out as Employee, and the platform is sent as its enum name.
        Assert.Equal(new object[] { host.Prefs.EmployeeGuid, ApprovalPayPeriod.Previous, true, "Android", "iVBORw==", "image/png", ApprovalType.Employee }, call);
        // Dismissed waits up to five seconds, and the result must echo IsEmployeeApproved from the
        // fake's reply.
        Assert.True(host.Dismissed(TimeSpan.FromSeconds(5)).GetBool("IsEmployeeApproved"));
    }

    [Fact]
    public void ClockForStatus_ClocksOutOnlyTheTickedEmployeesNotOnABreak()
    {
        var host = new ViewModelHost();
        Employee Worker(string first) => new() { EmployeeId = Guid.NewGuid(), EmployeeFirstName = first, EmployeeLastName = "Lee" };
        var (ann, bob, cy) = (Worker("Ann"), Worker("Bob"), Worker("Cy"));
        host.NativeData.On("FetchEmployeesClockedInWithMealBreak", new List<KnownEvent>
        {
            new() { Employee = ann, EventDateTime = "2026-03-04T07:00:00" },
            new() { Employee = bob, EventDateTime = "2026-03-04T07:30:00" },
            new() { Employee = cy, EventDateTime = "2026-03-04T08:00:00", IsOnMealBreak = true },
        });
        var vm = new ClockForStatusViewModel(host.Localization, host.Analytics.Instance, host.NativeData.Instance,
            host.Prefs, host.Notifications.Instance, host.Session);
        host.Open(vm);

        // Unticking one employee leaves the other two ticked. The one on a meal break is still
        // left out of the clock-out list, and that break is what enables the end-break button.
        vm.UpdateEmployeeCheck(bob.EmployeeId, false);
        vm.ClockOutCommand.Execute(null);

        var (screen, extras) = host.LastPresented();
        Assert.Equal(Screen.ClockOut, screen);
        Assert.Equal(new[] { ann.EmployeeId }, extras.GetGuidList("employeeGuids"));
        Assert.True(vm.IsEndMealBreakButtonEnabled);
    }
}
