using System.Reactive.Disposables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Fabric.Blazor.Host;
using Fabric.Blazor.UI;
using Fabric.Services;
using Fabric.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Platform;
using Mobile.AndroidOS.App;
using Mobile.AndroidOS.App.Views;
using Mobile.AndroidOS.Services;
using Mobile.AndroidOS.ValueConverters;
using ReactiveUI;

namespace Mobile.AndroidOS.Views;

/// <summary>
/// The fixed Java name lets Android recreate this fragment by class name.
/// </summary>
[Register("mobile.androidos.views.ScopedFragment")]
public class ScopedFragment : Fragment
{
    private Microsoft.Maui.IMauiContext _mauiContext;

    public Microsoft.Maui.IView DetailView { get; private set; }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // If the host is not a BlazorHostActivity, the page gets its own new BlazorHostAccess that
        // no activity refers to.
        var currAct = this.Activity as BlazorHostActivity;

        if (currAct != null)
        {
            //We could have set this up when we create the activity in the base code, but we chose to do it here in case we have multiple fragment
            //That need to interact with the HostAccess
            currAct.HostAccess.Fragment = this;           
        }

        // Arguments must be set and hold "componentName". Null Arguments throws here.
        var componentName = this.Arguments.GetString("componentName");
        DetailView = new BlazorPage(componentName, currAct?.HostAccess ?? new BlazorHostAccess());
        // The cast throws unless the application object is a HostApplication.
        _mauiContext = ((HostApplication)Android.App.Application.Context.ApplicationContext).MauiContext;
    }

    public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The MAUI page is converted to a native view each time the fragment's view is created.
        return DetailView.ToPlatform(_mauiContext);
    }
}
