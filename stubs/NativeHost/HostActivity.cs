// Stands in for the Java app's activity that shows one of the library's screens: the fragment the intent names, made through the bridge.
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;

namespace Fabric.Stubs.NativeHost;

public class HostActivity : FragmentActivity
{
    public const string FragmentClassNameKey = "fragmentClassName";

    /// <summary>The screen's name, e.g. TimeClock for mobile.androidos.views.TimeClockFragment.</summary>
    public string ScreenName => Intent.GetStringExtra(FragmentClassNameKey)?.Split('.').Last().Replace("Fragment", "");

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        var fragment = Host.Current.Bridge.CreateScreen(Intent.GetStringExtra(FragmentClassNameKey), null);
        fragment.Arguments = new Bundle();
        fragment.Arguments.PutString("extras", Intent.GetStringExtra("extras") ?? "{}");
        SupportFragmentManager.BeginTransaction().Replace(global::Android.Resource.Id.Content, fragment).Commit();
    }

    /// <summary>Activities started from here hand their result back here.</summary>
    public override void StartActivity(Intent intent)
    {
        Host.Current.StartedBy(intent, this);
        base.StartActivity(intent);
    }
}
