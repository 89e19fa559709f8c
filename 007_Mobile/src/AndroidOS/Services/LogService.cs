/*
 * Builds a support report, a device summary followed by the stored log file, and posts it to a
 * remote bulk log service tagged with the company and install IDs. SendLogAsync draws a random
 * case number. GetDeviceSummary assembles one line per fact from the private helpers and the
 * injected preference and device-info services. PerformSendLog posts the text and deletes the
 * local log once the service answers "ok". The case number is returned to the caller, or null when
 * sending fails.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Text.Json;
using Android.OS;
using Fabric.Base;
using Fabric.Base.Android;
using Fabric.Services;
using Newtonsoft.Json.Linq;

using Application = Android.App.Application;
using Environment = System.Environment;
using AlarmManager = Android.App.AlarmManager;

namespace Mobile.AndroidOS.Services
{
    public class LogService : ILogService
    {
        /// <summary>
        /// The permission name is kept as a literal string and passed straight to
        /// CheckSelfPermission in the permissions summary.
        /// </summary>
        private static string ACCESS_BACKGROUND_LOCATION = "android.permission.ACCESS_BACKGROUND_LOCATION";
        /// <summary>
        /// The report lists the full path of this database file name via GetDatabasePath.
        /// </summary>
        private static string DATABASE_NAME = "em_sqlite_db";
        private IAppPrefsService _appPrefsService;
        private IDeviceInfoService _deviceInfoService;

        public LogService(IAppPrefsService appPrefsService, IDeviceInfoService deviceInfoService)
        {
            _appPrefsService = appPrefsService;
            _deviceInfoService = deviceInfoService;
        }

        /// <summary>
        /// Returns the raw log text without sending or deleting it.
        /// </summary>
        public async Task<string> GetLogContents()
        {
            return await LogHostAccess.ReadFile();
        }

        public async Task<string> SendLogAsync()
        {
            var random = new Random();
            // Next(1, 9000) returns 1 to 8999, so the case number runs from 1001 to 9999. Because
            // it is random, two reports can share one number.
            var caseNumber = random.Next(1, 9000) + 1000;
            var deviceSummary = GetDeviceSummary(caseNumber.ToString());

            var sb = new StringBuilder(deviceSummary);

            var rawData = await LogHostAccess.ReadFile();
            // The log text follows the summary after a "Log:" label, and the whole report goes out
            // as one plain-text body.
            sb = sb.Append($"Log:{rawData}\r\n");

            // PerformSendLog blocks on its HTTP calls, so only the file read is awaited here. The
            // case number is returned only if the post succeeded.
            return PerformSendLog(sb.ToString()) ? caseNumber.ToString() : null;
        }

        /// <summary>
        /// Sends postData, or issues a GET when it is null, and returns true for any success status
        /// code. Any exception, including a non-success status, is logged and becomes false.
        /// </summary>
        private bool PerformSendLog(string postData)
        {
            try
            {
                var companyId = _appPrefsService.CloudServiceCompanyId.ToString() ?? "00000000-0000-0000-0000-000000000000";
                var installId = _appPrefsService.InstallId;
                // The company and install IDs go into the tag segment of the URL path, next to the
                // mobile tag.
                var logglyUrl = $"https://logs-01.loggly.com/bulk/LOGGLY_CUSTOMER_TOKEN/tag/mobile,{companyId},{installId}/";

                // A new HttpClient is created and disposed for each send.
                using var httpClient = new HttpClient();

                // Each .Result waits synchronously for its HTTP step on the calling thread.
                var resp = postData == null ? httpClient.GetAsync(logglyUrl).Result : httpClient.PostAsync(logglyUrl, new StringContent(postData.ToString())).Result;
                // Throws for non-2xx status codes, and the catch below turns that into a false
                // result.
                resp.EnsureSuccessStatusCode();

                var json = JObject.Parse(resp.Content.ReadAsStringAsync().Result);

                var respCode = json["response"]?.ToString();
                // The log file is deleted only when the body's response field is "ok". Any other
                // body still returns true and keeps the file.
                if (respCode == "ok")
                {
                    LogHostAccess.DeleteFile();
                }

                return true;
            }
            catch (Exception ex)
            {
                // The error is logged under the LGSV:PerformSendLog tag, and the method then falls
                // through to return false.
                LogHost.Default.Error(ex, "LGSV:PerformSendLog");
            }

            return false;
        }

        /// <summary>
        /// Builds the report header as one "Label: value" line per fact, each ended by CR LF. It
        /// finishes with a single Settings line that holds the preference dump.
        /// </summary>
        private string GetDeviceSummary(string caseNumber)
        {
            var sb = new StringBuilder();

            sb.Append($"Case Number: {caseNumber}\r\n");

            var email = _appPrefsService.CloudServiceEmail;

            sb.Append($"Email: {email}\r\n");

            // The lookup link is added only for a known email, not for null or the "UnknownUser"
            // placeholder.
            if (email != null && !email.Equals("UnknownUser"))
            {
                sb.Append($"https://portal.example/CompanyUserSearch.aspx?email={email}\r\n");
            }

            var maps = IsMapsAvailable(Application.Context) ? "Yes" : "No";

            sb.AppendFormat("Sender: {0}\r\n", "User");
            sb.AppendFormat("Name: {0}\r\n", _appPrefsService.EmployeeName);
            sb.AppendFormat("AppVersion: {0}\r\n", $"{_deviceInfoService.AppVersion.Major}.{_deviceInfoService.AppVersion.Minor}.{_deviceInfoService.AppVersion.MajorRevision}.{_deviceInfoService.AppVersion.MinorRevision}");
            sb.AppendFormat("InstallID: {0}\r\n", _appPrefsService.InstallId);
            sb.AppendFormat("DeviceName: {0}\r\n", global::Android.OS.Build.Model);
            sb.AppendFormat("OS: {0}\r\n", global::Android.OS.Build.VERSION.Release);
            sb.AppendFormat("API: {0}\r\n", global::Android.OS.Build.VERSION.SdkInt);
            sb.AppendFormat("Resolution: {0}\r\n", _deviceInfoService.ScreenResolution);
            sb.AppendFormat("Size/Density: {0}\r\n", ScreenInfo(Application.Context));
            sb.AppendFormat("Platform: Android\r\n");
            sb.AppendFormat("Locale: {0}\r\n", System.Globalization.CultureInfo.CurrentCulture.Name);
            sb.AppendFormat("Date: {0}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendFormat("TimeZone: {0}\r\n", TimeZoneInfo.Local.DisplayName);
            sb.AppendFormat("Database: {0}\r\n", GetDatabasePath(Application.Context));
            sb.AppendFormat("Maps: {0}\r\n", maps);
            sb.AppendFormat("Location: {0}\r\n", GetLocationServicesSummary(Application.Context));
            sb.AppendFormat("Permissions: {0}\r\n", GetPermissionsSummary(Application.Context));
            sb.AppendFormat("Bluetooth: {0}\r\n", GetBluetoothSummary(Application.Context));
            sb.AppendFormat("Battery Optimization: {0}\r\n", GetBatteryOptimizationSummary(Application.Context));

            sb.Append("Settings:");

            // Reads the same "CorePrefs" file that AppPrefsAccess writes. It lists every entry as
            // key:value followed by ", ", except jobClockNetPassword.
            var allPrefValues = Application.Context.GetSharedPreferences("CorePrefs", 0).All;
            foreach (var key in allPrefValues.Keys)
            {
                if (!key.Equals("jobClockNetPassword"))
                {
                    sb.Append($"{key}:{allPrefValues[key]}, ");
                }
            }

            sb.Append("\r\n");

            return sb.ToString();
        }

        /// <summary>
        /// Produces a string such as "Camera:Granted, Record Audio:Denied, ..., Push:Enabled". Only
        /// a granted state counts; any other state prints Denied.
        /// </summary>
        private static string GetPermissionsSummary(Android.Content.Context context)
        {
            var sb = new StringBuilder();
            sb.Append($"Camera:");
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
            {
                sb.Append("Granted");
            }
            else
            {
                sb.Append("Denied");
            }
            
            sb.Append($", Record Audio:");
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.RecordAudio) == Android.Content.PM.Permission.Granted)
            {
                sb.Append("Granted");
            }
            else
            {
                sb.Append("Denied");
            }
            
            sb.Append($", Fine Location:");
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                sb.Append("Granted");
            }
            else
            {
                sb.Append("Denied");
            }
            
            sb.Append($", Background Location:");
            if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, ACCESS_BACKGROUND_LOCATION) == Android.Content.PM.Permission.Granted)
            {
                sb.Append("Granted");
            }
            else
            {
                sb.Append("Denied");
            }
            
            sb.Append($", Push:");
            if (AndroidX.Core.App.NotificationManagerCompat.From(context).AreNotificationsEnabled())
            {
                sb.Append("Enabled");
            }
            else
            {
                sb.Append("Disabled");
            }

            // Bluetooth scan and connect permissions and exact-alarm scheduling exist only from
            // Android 12 (API 31, S). Older devices omit those three entries, so their summary
            // ends at Push.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                sb.Append($", BT Scan:");
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.BluetoothScan) == Android.Content.PM.Permission.Granted)
                {
                    sb.Append("Granted");
                }
                else
                {
                    sb.Append("Denied");
                }

                sb.Append($", BT Connect:");
                if (AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.BluetoothConnect) == Android.Content.PM.Permission.Granted)
                {
                    sb.Append("Granted");
                }
                else
                {
                    sb.Append("Denied");
                }

                sb.Append($", Alarm:");
                if (((AlarmManager)context.GetSystemService(Android.Content.Context.AlarmService)).CanScheduleExactAlarms())
                {
                    sb.Append("Enabled");
                }
                else
                {
                    sb.Append("Disabled");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Detects Google Maps by looking up its package. An unknown package gives false, and any
        /// other error is logged and also gives false.
        /// </summary>
        private static bool IsMapsAvailable(Android.Content.Context context)
        {
            try
            {
                context.PackageManager.GetPackageInfo("com.google.android.apps.maps", 0);
                return true;
            }
            catch (Android.Content.PM.PackageManager.NameNotFoundException)
            {
                return false;
            }
            catch (Exception ex)
            {
                LogHost.Default.Error(ex, "LGSV:IsMapsAvailableAsync");
            }

            return false;
        }

        /// <summary>
        /// Joins the screen size class and the long-screen flag, for example "normal,long", by
        /// masking each bit field out of the configuration's screen layout.
        /// </summary>
        private static string ScreenInfo(Android.Content.Context context)
        {
            var sb = new StringBuilder();

            var configuration = context.Resources.Configuration;
            // SizeMask keeps only the size bits, so the long-screen bits in the same value don't
            // break the match.
            var screenLayoutSize = configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask;
            switch (screenLayoutSize)
            {
                case Android.Content.Res.ScreenLayout.SizeSmall:
                    sb.Append("small");
                    break;
                case Android.Content.Res.ScreenLayout.SizeNormal:
                    sb.Append("normal");
                    break;
                case Android.Content.Res.ScreenLayout.SizeLarge:
                    sb.Append("large");
                    break;
                case Android.Content.Res.ScreenLayout.SizeXlarge:
                    sb.Append("xlarge");
                    break;
                case Android.Content.Res.ScreenLayout.SizeUndefined:
                    sb.Append("undefined");
                    break;
                default:
                    sb.Append("unknown");
                    break;
            }

            sb.Append(",");
            var screenLongDensity = configuration.ScreenLayout & Android.Content.Res.ScreenLayout.LongMask;
            switch (screenLongDensity)
            {
                case Android.Content.Res.ScreenLayout.LongNo:
                    sb.Append("not long");
                    break;
                case Android.Content.Res.ScreenLayout.Undefined:
                    sb.Append("undefined");
                    break;
                default:
                    if (screenLongDensity == Android.Content.Res.ScreenLayout.LongYes)
                    {
                        sb.Append("long");
                    }
                    else
                    {
                        sb.Append("unknown");
                    }
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the absolute path Android would use for DATABASE_NAME, or "Unknown" when the
        /// lookup throws.
        /// </summary>
        private static string GetDatabasePath(Android.Content.Context context)
        {
            var databasePath = "Unknown";

            try
            {
                databasePath = context.GetDatabasePath(DATABASE_NAME).AbsolutePath;
            }
            catch(Exception ex)
            {
                LogHost.Default.Error(ex, "LGSV:GetDatabasePath");
            }

            return databasePath;
        }

        /// <summary>
        /// Lists every location provider with its state, for example "gps:On, network:Off". A
        /// separator is added only before the second and later entries, and an empty provider list
        /// gives an empty string.
        /// </summary>
        private static string GetLocationServicesSummary(Android.Content.Context context)
        {
            var sb = new StringBuilder();

            var service = (Android.Locations.LocationManager)context.GetSystemService(Android.Content.Context.LocationService);
            // AllProviders includes disabled providers, which is why each one gets an On or Off
            // suffix.
            var providers = service.AllProviders;

            foreach (var provider in providers)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(provider);
                if (service.IsProviderEnabled(provider))
                {
                    sb.Append(":On");
                }
                else
                {
                    sb.Append(":Off");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reports flags in the style "Adapter:Yes, Bluetooth:Yes, LE:No". They show whether a
        /// default adapter exists and whether the device declares the classic and low-energy
        /// Bluetooth features.
        /// </summary>
        private static string GetBluetoothSummary(Android.Content.Context context)
        {
            var defaultAdapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
            var hasSystemFeature = context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureBluetooth);
            var hasSystemLeFeature = context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureBluetoothLe);

            var sb = new StringBuilder();

            sb.Append("Adapter:");
            sb.Append(defaultAdapter != null ? "Yes" : "No");
            sb.Append(", Bluetooth:");
            sb.Append(hasSystemFeature ? "Yes" : "No");
            sb.Append(", LE:");
            sb.Append(hasSystemLeFeature ? "Yes" : "No");

            return sb.ToString();
        }

        /// <summary>
        /// Battery optimization settings exist from Android 6 (API 23, M). "Not optimized" means
        /// the app is on the ignore list, and "Optimizing" means it is not.
        /// </summary>
        private static string GetBatteryOptimizationSummary(Android.Content.Context context)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (((Android.OS.PowerManager)context.GetSystemService(Android.Content.Context.PowerService)).IsIgnoringBatteryOptimizations(context.PackageName))
                {
                    return "Not optimized";
                }

                return "Optimizing";
            }

            return "Not available";
        }
    }
}
