using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Mobile.AndroidOS.Services;
using Mobile.AndroidOS.Views;

namespace Mobile.AndroidOS.App.Views
{
    /// <summary>
    /// Shows one Blazor component, named by the "componentName" extra, in a ScopedFragment that
    /// fills the window. The fragment hands itself to HostAccess, through which the page reaches
    /// native flows.
    /// </summary>
    [Activity(Exported = false)]
    [Register("mobile.androidos.app.views.BlazorHostActivity")]
    public class BlazorHostActivity : FragmentActivity
    {
        public const string ComponentNameKey = "componentName";

        public BlazorHostAccess HostAccess { get; } = new BlazorHostAccess();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // On a restore the fragment manager brings the fragment back itself.
            if (savedInstanceState != null)
                return;

            var fragment = new ScopedFragment { Arguments = new Bundle() };
            fragment.Arguments.PutString(ComponentNameKey, Intent.GetStringExtra(ComponentNameKey));

            SupportFragmentManager.BeginTransaction()
                .Replace(Android.Resource.Id.Content, fragment)
                .Commit();
        }

        /// <summary>
        /// The page's permission requests complete only when their results are forwarded.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            BlazorHostAccess.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
