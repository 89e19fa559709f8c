/*
 * Opens a .NET Uri in whichever app handles an Android view intent, typically a browser.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Fabric.Services;
using Uri = System.Uri;

namespace Mobile.AndroidOS.Services
{
    public class AppLauncherService : IAppLauncherService
    {
        public void LaunchWebBrowser(Uri uri)
        {
            var intent = new Intent(Intent.ActionView);
            // Needed because the activity is started from the application context, not from an
            // activity.
            intent.AddFlags(ActivityFlags.NewTask);
            intent.SetData(Android.Net.Uri.Parse(uri.ToString()));
            Application.Context.StartActivity(intent);
        }
    }
}
