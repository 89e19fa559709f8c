/*
 * Shows the help page. On initialization it localizes the labels and fills label and value pairs
 * for the install ID and the app version from injected services. Its taps navigate to the
 * current-position or support pages, or copy a value to the browser clipboard through JavaScript
 * interop.
 */
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Fabric.Blazor.UI.Pages.Help;

[Route("/help")]
public partial class Help
{
    [CascadingParameter] public IBlazorHostAccess? HostAccess { get; set; }

    [Inject] private IJSRuntime _jsRuntime { get; set; } = null!;
    [Inject] private NavigationManager _navigationManager { get; set; } = null!;
    [Inject] private IDeviceInfoService _deviceInfoService { get; set; } = null!;
    [Inject] private IAppPrefsService _appPrefsService { get; set; } = null!;
    [Inject] private ILocalizationService _localizationService { get; set; } = null!;

    public string _installIdText { get; set; } = string.Empty;
    public string _installIdValue { get; set; } = string.Empty;
    public string _versionText { get; set; } = string.Empty;
    public string _versionValue { get; set; } = string.Empty;

    protected override void OnInitialized()
    {
        _installIdText = L("Install ID");
        _installIdValue = _appPrefsService.InstallId;
        _versionText = L("Version");
        _versionValue = $"{_deviceInfoService.AppVersion.Major}.{_deviceInfoService.AppVersion.Minor}.{_deviceInfoService.AppVersion.Build}.{_deviceInfoService.AppVersion.MinorRevision}";
    }

    private void HandleCurrentPositionTapped()
    {
        _navigationManager.NavigateTo("/currentposition", false);
    }

    private void HandleSupportTapped()
    {
        _navigationManager.NavigateTo("/support", false);
    }

    private void HandleCopyTapped(string value)
    {
        // Copies the given text by calling the browser's navigator.clipboard.writeText through JS
        // interop.
        _jsRuntime.InvokeVoidAsync("navigator.clipboard.writeText", value);
    }

    private string L(string s, params object[] args) =>
        _localizationService.Localize(s, args);
}
