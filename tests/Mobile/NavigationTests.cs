/*
 * Checks that presenting Screen.ApprovalReview from the approval summary starts an activity whose
 * intent names a fragment class the bridge can create, and that the presentation's extras travel
 * with it.
 */
using Android.Content;
using Android.Runtime;
using Fabric.Services;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.Mobile;

[Collection(nameof(MobileApp))]
public class NavigationTests(MobileApp app)
{
    [Fact]
    public void ScreenAskedForByItsSecondName_OpensTheFragmentTheBridgeCanCreate()
    {
        // The host gives the modal activity for the device; the managed screen goes into it.
        JniFake.OnStatic("com/mitato/mobile/dotnet/DNNavigationService", "ModalIntentForDeviceSize", _ => new Intent());
        var summary = MobileApp.Show(app.Bridge.CreateScreen("ApprovalSummaryFragment", null));
        var viewModel = (BaseViewModel)((ReactiveUI.IViewFor)summary).ViewModel;

        viewModel.NavigationService.Present(viewModel.Id, Screen.ApprovalReview, Extras.Create("approvalId", "A1"));

        Intent intent;
        lock (Context.StartedActivities) intent = Context.StartedActivities.Last();
        // The class name taken from the intent must resolve to the signature fragment, with the
        // summary passed as the second argument.
        var fragment = app.Bridge.CreateScreen(intent.GetStringExtra("fragmentClassName"), summary);
        Assert.Equal("ApprovalSignatureFragment", fragment.GetType().Name);
        Assert.Contains("A1", intent.GetStringExtra("extras"));
    }
}
