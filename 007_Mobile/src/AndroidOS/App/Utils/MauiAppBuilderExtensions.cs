/*
 * Extension methods that chain onto a MAUI app builder to register the Android service
 * implementations, the Blazor WebView, Telerik components and logging. Each method returns the
 * same builder so calls can be chained. Each method wraps its steps in a try/catch that logs the
 * exception and still returns the builder, so a throw skips the rest of that method's
 * registrations without stopping startup.
 */
using Android.App;
using Android.Views;
using Fabric.Android.Services;
using Fabric.Base;
using Fabric.Base.Android;
using Fabric.BluetoothLE.Android;
using Fabric.BluetoothLE.Core;
using Fabric.Blazor.UI;
using Fabric.Model;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Fabric.ViewModels;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Hosting;
using Mobile.AndroidOS.App.Services;
using Mobile.AndroidOS.Services;
using Mobile.AndroidOS.ValueConverters;
using ReactiveUI;
using Splat;
using System;
using Telerik.Blazor.Services;
using static Fabric.Base.Ioc;
using IConnectivityService = Fabric.Services.IConnectivityService;
using IPermissionService = Fabric.Services.IPermissionService;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using LogHost = Fabric.Base.LogHost;

namespace Mobile.AndroidOS.App.Utils;

public static class MauiAppBuilderExtensions
{
    // Add any Android specific native services that we need.
    //  These will be capable of injecting themselves into our ViewModels.  
    public static MauiAppBuilder RegisterPlatformSpecificServices(this MauiAppBuilder builder)
    {
        try
        {
            // Transient registrations give a new instance on every resolution; the singletons
            // below are built here, once, when this method runs.
            builder.Services.AddTransient<INativeDataService, NativeDataService>();
            builder.Services.AddSingleton<INotificationService>(new NotificationService());
            builder.Services.AddTransient<IAppPrefsAccess, AppPrefsAccess>();
            // Built with Application.Context, so the Android application context must already
            // exist when this method runs.
            builder.Services.AddSingleton<IDirectionsService>(new DirectionsService(Application.Context));
            builder.Services.AddTransient<IPermissionService, PermissionService>();
            builder.Services.AddTransient<IConnectivityService, ConnectivityService>();
            builder.Services.AddTransient<IPositionService, PositionService>();
            builder.Services.AddTransient<IAppLauncherService, AppLauncherService>();
            builder.Services.AddTransient<IDeviceInfoService, Mobile.AndroidOS.Services.DeviceInfoService>();
            // The same concrete type is registered under both navigation interfaces; because both
            // are transient, resolving each interface yields a separate, unshared instance.
            builder.Services.AddTransient<Fabric.Services.INavigationService, Mobile.AndroidOS.Services.NavigationService>();
            builder.Services.AddTransient<Mobile.AndroidOS.INavigationService, Mobile.AndroidOS.Services.NavigationService>();
            builder.Services.AddTransient<IMealBreakSchedulerService, MealBreakSchedulerService>();
            builder.Services.AddTransient<IFileSystemService, FileSystemService>();
            builder.Services.AddTransient<ILogService, LogService>();

            // This goes into Splat's locator, not builder.Services, so ReactiveUI binding
            // conversion can find it; Invisible hides the view but keeps its layout space.
            Locator.CurrentMutable.Register<IBindingTypeConverter>(() =>
            {
                return new BoolToViewStatesConverter(
                        ViewStates.Invisible,
                        ViewStates.Visible);
            });

            // Runs only after every registration above has succeeded; an earlier throw skips it.
            Setup(new IocProvider());

        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "MABE:RegisterNativeServices");
        }

        return builder;
    }

    public static MauiAppBuilder RegisterBlazor(this MauiAppBuilder builder)
    {
        try
        {
            builder.Services.AddMauiBlazorWebView();
        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "MABE:RegisterBlazor");
        }
        return builder;
    }

    public static MauiAppBuilder RegisterTelerik(this MauiAppBuilder builder)
    {
        try
        {
            builder.Services.AddTelerikBlazor();
        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "MABE:RegisterTelerik");
        }
        return builder;
    }

    public static MauiAppBuilder RegisterLogging(this MauiAppBuilder builder)
    {
        try
        {
            // One Logger instance, created here, serves every resolution of the logging ILogger
            // alias.
            builder.Services.AddSingleton<ILogger>(new Logger());

            // The static trace hooks point at LogHost.Default methods: JobClock traces log at Info
            // and BluetoothLE traces at Debug.
            Fabric.JobClock.Trace.TraceImplementation = LogHost.Default.Info;
            Fabric.BluetoothLE.Core.Trace.TraceImplementation = LogHost.Default.Debug;
        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "SETU:RegisterLogging");
        }

        return builder;
    }
}
