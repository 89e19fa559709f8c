/*
 * Runs a support keypad page where tapped digits build a five-digit code. A complete code is
 * matched against fixed support codes. These codes reset the refresh date, open cloud settings,
 * cycle a mock locale, toggle verbose logging or Blazor screens, upload logs, or pass the code to
 * the native data service. Results are reported through a cascaded Telerik notification, and each
 * recognized code clears the entry.
 */
using Fabric.Services;
using Fabric.Services.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Help;

[Route("/support")]
public partial class Support
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    [Inject] private NavigationManager _navigationManager { get; set; } = null!;
    [Inject] private ILogService _logService { get; set; } = null!;
    [Inject] private INativeDataService _nativeDataService { get; set; } = null!;
    [Inject] private IAppPrefsService _appPrefsService { get; set; } = null!;
    [Inject] private IDeviceInfoService _deviceInfoService { get; set; } = null!;
    [Inject] private ILocalizationService _localizationService { get; set; } = null!;
    [CascadingParameter] private TelerikNotification NotificationService { get; set; } = null!;
    /// <summary>
    /// Holds the digits entered so far, never more than five, because taps past five are ignored.
    /// </summary>
    private string _code = string.Empty;
    private bool _showTelerikLoader = false;

    const string SUPPORT_FULL_REFRESH = "11113";
    const string SUPPORT_ADVANCED_SETTINGS = "11117";
    const string SUPPORT_TOGGLE_DOT_MODE = "11119";
    const string SUPPORT_SEND_LOG = "11121";
    const string SUPPORT_SEND_CRUMBS = "11146";
    const string SUPPORT_EXTENDED_LOGGING = "11161";
    const string SUPPORT_BLAZOR_SCREENS = "11191";

    /// <summary>
    /// An unrecognized code is never cleared here, so later taps add nothing and only re-check the
    /// same code until the clear button empties it.
    /// </summary>
    private async Task HandleTapNumberButton(string value)
    {
        //Concatenate as many digits until 5
        if (_code.Length < 5)
            _code += value;
        
        //if code has length == 5 then check it
        if (_code.Length == 5)
            await CheckCode();
    }
    
    private void HandleClearButton() => _code = string.Empty;

    private async Task CheckCode()
    {
        switch (_code)
        {
            case SUPPORT_FULL_REFRESH:
                // Clearing the last refresh date is what makes the next sync a full update, which
                // the notification tells the user.
                _appPrefsService.LastRefreshDate = null;
                ShowNotificationComponent(L("A full update will be performed on the next sync."));
                HandleClearButton();
                break;

            case SUPPORT_ADVANCED_SETTINGS:
                _navigationManager.NavigateTo("/cloudsettings", false);
                HandleClearButton();
                break;

            case SUPPORT_TOGGLE_DOT_MODE:
                ToggleDotMode();
                HandleClearButton();
                break;

            case SUPPORT_EXTENDED_LOGGING:
                // Flips Normal to Verbose, and any other current level back to Normal.
                _appPrefsService.LogLevel = _appPrefsService.LogLevel == LogLevelStatus.Normal ? LogLevelStatus.Verbose : LogLevelStatus.Normal;
                ShowNotificationComponent(L("Extended log mode {0}. Please, restart the app.", _appPrefsService.LogLevel == LogLevelStatus.Normal ? L("disabled") : L("enabled")));
                HandleClearButton();
                break;

            case SUPPORT_BLAZOR_SCREENS:
                // Treats 0 as disabled and any other value as enabled, so 0 becomes 1 and any
                // non-zero value becomes 0.
                _appPrefsService.EnableBlazorScreens = _appPrefsService.EnableBlazorScreens == 0 ? 1 : 0;
                ShowNotificationComponent(L("Blazor screens {0}.", _appPrefsService.EnableBlazorScreens == 0 ? L("disabled") : L("enabled")));
                HandleClearButton();
                break;

            case SUPPORT_SEND_LOG:
                // The loader flag is set and the page re-rendered before the upload is awaited, so
                // the indicator is visible while it runs.
                _showTelerikLoader = true;
                HandleClearButton();
                await InvokeAsync(StateHasChanged);

                var result = await _logService.SendLogAsync();
                // A null result is reported as a failure, and a non-null result is shown to the
                // user as the case number.
                if (result != null)
                {
                    _showTelerikLoader = false;
                    var caseNumber = result;
                    ShowNotificationComponent(L("Logs sent successfully. Your case number is {0}.", caseNumber));
                }
                else
                {
                    _showTelerikLoader = false;
                    ShowNotificationComponent(L("There was a problem sending the logs."));
                }
                await InvokeAsync(StateHasChanged);
                break;

            case SUPPORT_SEND_CRUMBS:
                // The code is passed before the clear because HandleClearButton empties _code.
                _nativeDataService.HandleSupportCode(_code);
                HandleClearButton();
                break;
        }
    }

    private void ShowNotificationComponent(string message)
    {
        // Every message is an info-themed notification that closes itself after 5000 ms.
        NotificationService.Show(new NotificationModel
        {
            Text = message,
            ThemeColor = "info",
            CloseAfter = 5000
        });
    }

    /// <summary>
    /// Cycles Off, DotLand, Asteriskia, Dubbistan and back to Off, announcing each step. Any other
    /// value is left unchanged with no notification.
    /// </summary>
    private void ToggleDotMode()
    {
        switch (_appPrefsService.DotMode)
        {
            case DotMode.Off:
                // Change to Dot mode
                _appPrefsService.DotMode = DotMode.DotLand;
                ShowNotificationComponent(L("Mock locale: {0}", "Dot Land (.)"));
                break;

            case DotMode.DotLand:
                // Change to Times mode
                _appPrefsService.DotMode = DotMode.Asteriskia;
                ShowNotificationComponent(L("Mock locale: {0}", "Asteriskia (*)"));
                break;

            case DotMode.Asteriskia:
                _appPrefsService.DotMode = DotMode.Dubbistan;
                ShowNotificationComponent(L("Mock locale: {0}", "Dubbistan (W)"));
                break;

            case DotMode.Dubbistan:
                // Disable the locale
                _appPrefsService.DotMode = DotMode.Off;
                ShowNotificationComponent(L("Mock locale disabled"));
                break;
        }
    }

    private string L(string s, params object[] args) =>
        _localizationService.Localize(s, args);
}
