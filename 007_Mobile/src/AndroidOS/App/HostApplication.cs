using System;
using System.IO;
using Android.App;
using Android.Runtime;
using Fabric.Base;
using Fabric.Base.Android;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using Mobile.AndroidOS.App.Utils;
using Mobile.Shared;

namespace Mobile.AndroidOS.App
{
    /// <summary>
    /// The application object the Java host creates. On create it builds the MAUI app with every
    /// registration step, points the service locator at its services and keeps the MAUI context
    /// that hosted Blazor pages are made in.
    /// </summary>
    [Register("mobile.androidos.app.HostApplication")]
    public class HostApplication : Application
    {
        public HostApplication()
        {
        }

        public HostApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public MauiApp MauiApp { get; private set; }

        public IMauiContext MauiContext { get; private set; }

        public override void OnCreate()
        {
            base.OnCreate();

            // The local log lives in the app's own storage; the log service reads it from there.
            LogHostAccess.FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "fabric.log");
            LogHost.Sink = LogHostAccess.Append;

            var builder = MauiApp.CreateBuilder();
            builder
                .RegisterSharedServices(BuildConfig.BuildType)
                .RegisterViewModels()
                .RegisterPlatformSpecificServices()
                .RegisterBlazor()
                .RegisterTelerik()
                .RegisterLogging();

            MauiApp = builder.Build();
            // RegisterPlatformSpecificServices set up the locator before the app existed; it
            // resolves from the built services from here on.
            Ioc.Container.Services = MauiApp.Services;
            MauiContext = new MauiContext(MauiApp.Services);

            LogHost.Default.Info($"HOST:OnCreate:{BuildConfig.BuildType}");
        }
    }
}
