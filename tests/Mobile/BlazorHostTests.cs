/*
 * Checks that presenting a Blazor route starts BlazorHostActivity, and that the resumed activity
 * hosts the page in a single ScopedFragment sharing the app's MauiContext.
 */
using Android.Content;
using AndroidX.Fragment.App;
using Microsoft.Maui.Platform;
using Mobile.AndroidOS.App.Views;
using Mobile.AndroidOS.Views;
using Xunit;

namespace Fabric.Tests.Mobile;

[Collection(nameof(MobileApp))]
public class BlazorHostTests(MobileApp app)
{


    [Fact]
    public void PresentBlazorComponent_OpensTheHostActivity_WithTheComponentsPageInAScopedFragment()
    {
        var launcher = new FragmentActivity();

        app.Bridge.PresentBlazorComponent("/timeoff", launcher);

        Intent intent;
        // The started-activities list is shared, so it is read under its lock.
        lock (Context.StartedActivities) intent = Context.StartedActivities.Last();
        Assert.Equal(typeof(BlazorHostActivity), intent.ComponentType);
        // The host starts the activity it was asked for.
        var host = new BlazorHostActivity { Intent = intent };
        // Resuming the activity with the recorded intent is what makes it add its fragment.
        host.PerformResume();
        var scoped = Assert.IsType<ScopedFragment>(host.SupportFragmentManager.Fragments.Single());
        Assert.Same(scoped, host.HostAccess.Fragment);
        var view = Assert.IsType<MauiPlatformView>(scoped.View);
        Assert.Same(scoped.DetailView, view.VirtualView);
        Assert.Same(app.App.MauiContext, view.MauiContext);
    }
}
