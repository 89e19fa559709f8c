/*
 * Covers the pay-period approval summary for the signed-in employee: showing the current period
 * and approving it directly or through a review screen when a signature is stored. It also covers
 * paging to the previous period and refusing approval when the card has problems. xUnit builds a
 * new instance of the class per test, so each test gets its own host and approvals fake. Replies
 * must be set on the fake before Open builds the view model.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Approval;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class ApprovalSummaryTests
{
    readonly ViewModelHost _host = new();
    readonly Fake<IApprovalRemoteDataProvider> _approvals = Fake<IApprovalRemoteDataProvider>.New();

    ApprovalSummaryViewModel Open()
    {
        var device = Fake<IDeviceInfoService>.New().On("get_Platform", Fabric.Services.DevicePlatform.Android);
        var vm = new ApprovalSummaryViewModel(_host.Analytics.Instance, _host.Connectivity.Instance, _approvals.Instance,
            _host.Clock, device.Instance, _host.Localization, _host.Session, _host.Prefs, _host.Permissions, _host.NativeData.Instance);
        return _host.Open(vm);
    }

    /// <summary>
    /// Builds a summary for the signed-in employee whose stop date is 13 days after the start, a
    /// 14-day period. A start on day N therefore ends on day N+13.
    /// </summary>
    PayPeriodSummary Mine(DateTime start, params TimeRecordProblem[] problems) => new()
    {
        Employee = new EmployeeV2 { Id = _host.Prefs.EmployeeGuid, FirstName = "Ann", LastName = "Lee" },
        StartDate = start,
        StopDate = start.AddDays(13),
        Reg = 40,
        CanEmployeeChangeApproval = true,
        Problems = problems.ToList(),
    };

    /// <summary>
    /// The tests rely on the signed-in employee's card being the second item, with a problems item
    /// after it when there are problems.
    /// </summary>
    static ApprovalSummaryItem MyCard(ApprovalSummaryViewModel vm) => (ApprovalSummaryItem)vm.Items[1];

    [Fact]
    public void ApprovalSummary_ShowsMyCurrentPeriod_AndApprovesIt()
    {
        _approvals.On("LegacyCurrentSummary", Mine(new DateTime(2026, 3, 2)));
        _approvals.On("LegacyChangePayPeriodApproval", new ChangeApproval { IsEmployeeApproved = true, CanEmployeeChangeApproval = true });
        var vm = Open();

        Assert.Equal("Mar 2 – Mar 15", vm.DateText);
        Assert.True(MyCard(vm).IsLoggedInUser);
        Assert.Equal("Approve", MyCard(vm).ApproveButtonText);

        // The callback stands in for the confirmation prompt and always agrees.
        vm.ChangeApproval(1, MyCard(vm), (_, _, _) => true);

        var call = _approvals.CallsTo("LegacyChangePayPeriodApproval").Single();
        Assert.Equal(_host.Prefs.EmployeeGuid, call[0]);
        Assert.Equal(true, call[2]);
        // From the summary, the approval type goes out as MyTimeCard in the seventh argument,
        // unlike the Employee type the signature screen sends.
        Assert.Equal(ApprovalType.MyTimeCard, call[6]);
        Assert.True(MyCard(vm).IsApproved);
        Assert.Equal("Unapprove", MyCard(vm).ApproveButtonText);
    }

    [Fact]
    public void ApprovalSummary_PreviousPeriodIsLoadedOnRequest()
    {
        _approvals.On("LegacyCurrentSummary", Mine(new DateTime(2026, 3, 2)));
        _approvals.On("LegacyPreviousSummary", Mine(new DateTime(2026, 2, 16)));
        var vm = Open();

        vm.LoadPreviousPayPeriodCommand.Execute(null);

        // The previous period starts 14 days before the current one, so it ends the day before the
        // current start.
        Assert.Equal("Feb 16 – Mar 1", vm.DateText);
        Assert.False(vm.IsPrevPayPeriodButtonVisible);
        Assert.True(vm.IsNextPayPeriodButtonVisible);
    }

    [Fact]
    public void ApprovalSummary_ASignedApprovalGoesThroughTheReviewScreen()
    {
        _host.Prefs.ApprovalSignature = "signature";
        _approvals.On("LegacyCurrentSummary", Mine(new DateTime(2026, 3, 2)));
        var vm = Open();

        vm.ChangeApproval(1, MyCard(vm), (_, _, _) => true);
        // With a stored signature, the approval is not sent yet; the review screen takes over.
        Assert.Equal(Screen.ApprovalReview, _host.LastPresented().Screen);
        Assert.Empty(_approvals.CallsTo("LegacyChangePayPeriodApproval"));

        var result = Extras.Create("IsEmployeeApproved", true);
        result.Put("CanEmployeeChangeApproval", false);
        result.Put("IsSupervisorApproved", false);
        result.Put("CanSupervisorChangeApproval", false);
        // The result arrives as the signature screen's dismissal, and its flags are copied onto
        // the card, so CanChangeApproval turns false.
        vm.ScreenDismissed(Screen.ApprovalSignature, result.ToJson());

        Assert.True(MyCard(vm).IsApproved);
        Assert.False(MyCard(vm).CanChangeApproval);
    }

    [Fact]
    public void ApprovalSummary_MyCardWithProblemsCannotBeApprovedWithoutThatRight()
    {
        var missingOut = new TimeRecordProblem { TimeRecordTime = new DateTime(2026, 3, 3, 7, 0, 0), Problems = new List<TimeRecordProblems> { TimeRecordProblems.MissingPayrollOutPunch } };
        _approvals.On("LegacyCurrentSummary", Mine(new DateTime(2026, 3, 2), missingOut));
        var vm = Open();

        // The summary itself allows changes, so the refusal must come from the missing out punch
        // together with the permissions the host starts with.
        Assert.False(MyCard(vm).CanChangeApproval);
        Assert.Contains("Missing Out Punch", ((ApprovalProblemsItem)vm.Items[2]).Problems.Single());
    }
}
