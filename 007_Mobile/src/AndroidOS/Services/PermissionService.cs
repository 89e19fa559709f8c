/*
 * Answers whether the app currently holds the Android runtime permissions behind each Permission
 * value, mapping each value to one or more manifest permissions.
 */
using System;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Fabric.Services;
using AndroidPermission = Android.Content.PM.Permission;

namespace Mobile.AndroidOS.Services
{
    class PermissionService : IPermissionService
    {
        public bool HasPermission(Permission permission)
        {
            switch (permission)
            {
                case Permission.CourseLocation:
                    return ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.AccessCoarseLocation) == AndroidPermission.Granted;
                case Permission.Bluetooth:
                    // Prior to API 31, no explicit permission is required for Bluetooth
                    if ((int)global::Android.OS.Build.VERSION.SdkInt < 31)
                        return true;
                    // From API 31 on, Bluetooth counts as granted only when both scan and connect
                    // are granted.
                    return ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.BluetoothScan) == AndroidPermission.Granted &&
                           ContextCompat.CheckSelfPermission(Android.App.Application.Context, Android.Manifest.Permission.BluetoothConnect) == AndroidPermission.Granted;
                default:
                    // Any other value throws, so every new Permission needs a case here.
                    throw new ArgumentException("Unhandled permission " + permission);
            }
        }
    }
}
