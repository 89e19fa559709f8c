/*
 * Bridges a Blazor UI to native Android features: clock-in screens, camera and photo picking,
 * permission prompts, browser, settings and maps. Most calls run against the Fragment property,
 * which the host assigns first. The clock-in methods pack their arguments into an Extras JSON
 * payload for INativeDataService. The photo methods request permission, pick an image and copy it
 * into the cache directory through SaveFileToLocalStorage. The static OnRequestPermissionsResult
 * passes the activity's permission results on to the Permissions helper.
 */
using System;
using System.IO;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using Android.Content.PM;
using Android.Graphics;
using Fabric.Base;
using Fabric.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Fabric.Blazor.UI;
using Fabric.Maui.Media;
using Fabric.Maui.Storage;
using Application = Android.App.Application;
using AppInfo = Microsoft.Maui.ApplicationModel.AppInfo;
using Permission = Android.Content.PM.Permission;
using Permissions = Fabric.Maui.ApplicationModel.Permissions;

namespace Mobile.AndroidOS.Services
{
    public class BlazorHostAccess : IBlazorHostAccess
    {
        /// <summary>
        /// Dismiss tolerates null here, but the camera, photo and microphone methods dereference
        /// Fragment.Activity, so Fragment has to be set before they are called.
        /// </summary>
        public Fragment Fragment { get; set; }

        public void Dismiss()
        {
            Fragment?.Activity?.Finish();
        }

        public void PresentClockIn(Guid locationId, string locationName, Guid costCodeId, string costCodeName, AnalyticsService.Feature analyticsFeature, bool enableGeofence)
        {
            var extras = new Extras();

            extras.Put("jobsiteName", locationName);
            // Guid.ToString gives lowercase hex here, unlike the uppercased GUIDs that
            // PresentClockFor sends.
            extras.Put("jobsiteGuid", locationId.ToString());
            extras.Put("activityName", costCodeName);
            extras.Put("activityGuid", costCodeId.ToString());
            extras.Put("clockInAnalyticsFeature", analyticsFeature.StringValueOf());
            extras.Put("enableInsideGeofence", enableGeofence);

            Ioc.Container.GetService<INativeDataService>().PerformClockIn(Fragment, extras.ToJson());
        }

        public void PresentClockFor(Guid employeeId, string employeeName, Guid locationId, string locationName, Guid costCodeId, string costCodeName, AnalyticsService.Feature analyticsFeature)
        {
            var extras = new Extras();

            // Local wall-clock time with its kind cleared, sent as the date of the clock-in.
            extras.Put("selectedDate", DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified).ToString("yyyy-MM-dd'T'HH:mm:ss.sssssss"));
            extras.Put("isClockInFor", true);
            extras.Put("jobsiteName", locationName);
            extras.Put("jobsiteGuid", locationId.ToString().ToUpper());
            extras.Put("employeeGuid", employeeId.ToString().ToUpper());
            extras.Put("employeeCrewName", employeeName);
            extras.Put("activityName", costCodeName);
            extras.Put("activityGuid", costCodeId.ToString().ToUpper());
            extras.Put("clockInAnalyticsFeature", analyticsFeature.StringValueOf());

            Ioc.Container.GetService<INativeDataService>().PerformClockFor(Fragment, extras.ToJson());
        }

        /// <summary>
        /// Returns (permission granted, saved path). The path is null both when permission is
        /// denied and when the user cancels the capture, so callers use the first item to tell
        /// these cases apart.
        /// </summary>
        public async Task<(bool, string)> PresentCameraCapture()
        {
            var cameraStatus = await new Permissions.Camera().RequestAsync(Fragment.Activity);
            var hasPermission = (cameraStatus == PermissionStatus.Granted);

            if (hasPermission)
            {
                var captureResult = await MediaPicker.CapturePhotoAsync(Fragment.Activity);

                if (captureResult != null)
                {
                    var path = await SaveFileToLocalStorage(captureResult);

                    return (hasPermission, path);
                }
            }

            return (hasPermission, null);
        }

        /// <summary>
        /// Follows the same flow as PresentCameraCapture, but uses the photo-library permission and
        /// the picker.
        /// </summary>
        public async Task<(bool, string)> PresentPhotoLibrary()
        {
            var photoStatus = await new Permissions.Photos().RequestAsync(Fragment.Activity);
            var hasPermission = (photoStatus == PermissionStatus.Granted);

            if (hasPermission)
            {
                var captureResult = await MediaPicker.PickPhotoAsync(Fragment.Activity);

                if (captureResult != null)
                {
                    var path = await SaveFileToLocalStorage(captureResult);

                    return (hasPermission, path);
                }
            }

            return (hasPermission, null);
        }

        public async Task<bool> IsMicrophonePermissionGranted()
        {
            // Requests the permission rather than only checking it, so the user may be prompted.
            var microphoneStatus = await new Fabric.Maui.ApplicationModel.Permissions.Microphone().RequestAsync(Fragment.Activity);

            if (microphoneStatus == PermissionStatus.Granted)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies the picked image into the cache directory under its original file name and
        /// returns that path. Images tagged as rotated are decoded, turned upright and re-encoded;
        /// all others are copied byte for byte.
        /// </summary>
        private static async Task<string> SaveFileToLocalStorage(FileResult fileResult)
        {
            using var stream = await fileResult.OpenReadAsync();
            stream.Position = 0;

            using var exif = new Android.Media.ExifInterface(stream);
            var orientation = exif.GetAttribute(Android.Media.ExifInterface.TagOrientation);
            // EXIF stores orientation as a number in text, which Enum.Parse maps onto
            // Android.Media.Orientation. For example, "6" parses to Rotate90 and gives 90 degrees
            // below. A missing tag counts as Undefined.
            var exifOrientation = string.IsNullOrEmpty(orientation) ? Android.Media.Orientation.Undefined : (Android.Media.Orientation)Enum.Parse(typeof(Android.Media.Orientation), orientation);

            // The EXIF reader may have advanced the stream, so it is rewound before copying or
            // decoding.
            stream.Position = 0;

            var rotationDegrees = 0;

            switch (exifOrientation)
            {
                case Android.Media.Orientation.Rotate90: rotationDegrees = 90; break;
                case Android.Media.Orientation.Rotate180: rotationDegrees = 180; break;
                // A turn of -90 equals 270 clockwise. Flip and transpose orientations fall through
                // and leave the image unrotated.
                case Android.Media.Orientation.Rotate270: rotationDegrees = -90; break;
            }

            var localFilePath = System.IO.Path.Combine(Microsoft.Maui.Storage.FileSystem.CacheDirectory, fileResult.FileName);
            using var localFileStream = File.OpenWrite(localFilePath);

            if (rotationDegrees == 0)
            {
                await stream.CopyToAsync(localFileStream);
            }
            else
            {
                var rotationMatrix = new Matrix();
                rotationMatrix.PreRotate(rotationDegrees);

                var bitmap = await BitmapFactory.DecodeStreamAsync(stream);
                bitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, rotationMatrix, true);

                // Rotated output is always JPEG at quality 100, whatever the source format.
                await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 100, localFileStream);
            }

            return localFilePath;
        }

        /// <summary>
        /// Hands the activity's permission results to the Permissions helper whose RequestAsync
        /// calls this class awaits.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            Permissions.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public void OpenBrowser(string uri)
        {
            // The returned task is not awaited, so the method returns without waiting for the
            // browser to open.
            Browser.Default.OpenAsync(uri);
        }

        public void PresentSystemSettings()
        {
            AppInfo.Current.ShowSettingsUI();
        }

        public async Task OpenDeviceMap(double lat, double lon, NavigationMode navigationMode, string locationName = "")
        {
            var options = new MapLaunchOptions { Name = locationName, NavigationMode = navigationMode };
            var location = new Microsoft.Maui.Devices.Sensors.Location { Latitude = lat, Longitude = lon };

            await Map.Default.OpenAsync(location, options);
        }
    }
}
