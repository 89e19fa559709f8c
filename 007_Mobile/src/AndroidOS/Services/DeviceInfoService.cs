/*
 * Collects app and device facts once, in the constructor, into read-only properties. Every value,
 * battery level included, is therefore a snapshot from when the service was created.
 */
using System;
using System.Drawing;
using Android.App;
using Android.OS;
using Android.Runtime;
using Fabric.Base;
using Fabric.Services;
using Microsoft.Maui.Devices;
using DevicePlatform = Fabric.Services.DevicePlatform;

namespace Mobile.AndroidOS.Services
{
    public class DeviceInfoService : IDeviceInfoService
    {
        public Version AppVersion { get; }
        public DevicePlatform Platform { get; }
        public string Name { get; }
        public float BatteryLevel { get; }
        public string OperatingSystemVersion { get; }
        public Size ScreenResolution { get; }
        public string Model { get; }
        public bool IsTablet { get; }

        public DeviceInfoService()
        {
            // Version.Parse throws if the package's version name is not dotted numbers, for
            // example "1.4.2-beta", and construction then fails.
            AppVersion = Version.Parse(Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName);

            Platform = DevicePlatform.Android;
            Name = Build.Device;

            var batteryManager = (Android.OS.BatteryManager)Application.Context.GetSystemService(Android.Content.Context.BatteryService);
            // The Capacity property is the charge in percent, from 0 to 100. A value of 0 is also
            // reported when no battery manager is available.
            BatteryLevel = batteryManager != null ? batteryManager.GetIntProperty((int)BatteryProperty.Capacity) : 0;

            OperatingSystemVersion = Build.VERSION.Release;

            // The window manager comes from the application context and is cast through JavaCast,
            // because GetSystemService returns a plain Java object.
            var windowManager = Application.Context.ApplicationContext.GetSystemService(Android.Content.Context.WindowService).JavaCast<Android.Views.IWindowManager>();
            var display = new Android.Util.DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(display);

            ScreenResolution = new Size(display.WidthPixels, display.HeightPixels);
            Model = Build.Model;
            IsTablet = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet;
        }

        public override string ToString() => this.ReportAllProperties();
    }
}
