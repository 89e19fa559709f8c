/*
 * Declares the actions a Blazor UI can ask of its native host: dismissing itself, presenting
 * clock-in screens, capturing photos from the camera or library, checking microphone permission,
 * and opening a browser, the system settings or the device map.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using static Fabric.Services.AnalyticsService;

namespace Fabric.Blazor.UI;

public interface IBlazorHostAccess
{
    void Dismiss();

    void PresentClockIn(Guid locationId, string locationName, Guid costCodeId, string costCodeName, Feature analyticsFeature,
        bool enableGeofence);
    
    void PresentClockFor(Guid employeeId, string employeeName, Guid locationId, string locationName, Guid costCodeId,
        string costCodeName, Feature analyticsFeature);
    
    Task<(bool, string)> PresentCameraCapture();
    
    Task<(bool, string)> PresentPhotoLibrary();

    Task<bool> IsMicrophonePermissionGranted();
    
    void OpenBrowser(string uri);
    
    void PresentSystemSettings();

    Task OpenDeviceMap(double lat, double lon, NavigationMode navigationMode, string locationName = "");
}
