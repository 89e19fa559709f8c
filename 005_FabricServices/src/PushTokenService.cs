/*
 * Keeps the server's record of this device's push token in step with sign-in, sign-out and token
 * refresh. Each handler reads the token from app preferences and stops early when nothing is to be
 * sent or there is no network. Otherwise it calls the remote provider and records Success, Failure
 * or NoNetwork in analytics. CreateUpdateModel builds the update payload from device info and
 * preferences. Each handler has an inner catch for the remote call and an outer catch for
 * everything else, so none of them throws to its caller.
 */
using Fabric.Base;
using Fabric.Services.Data.DeviceToken;
using Fabric.Model.DataObjects;

namespace Fabric.Services;

public class PushTokenService : IPushTokenService
{
    readonly IAppPrefsService _appPrefsService;
    readonly IDeviceInfoService _deviceInfoService;
    readonly IConnectivityService _connectivityService;
    readonly IAnalyticsService _analyticsService;
    private readonly IDeviceTokenRemoteDataProvider _deviceTokenRemoteDataProvider;


    public PushTokenService(IDeviceTokenRemoteDataProvider deviceTokenRemoteDataProvider, IAppPrefsService appPrefsService, IDeviceInfoService deviceInfoService, IConnectivityService connectivityService, IAnalyticsService analyticsService)
    {
        _appPrefsService = appPrefsService;
        _deviceInfoService = deviceInfoService;
        _connectivityService = connectivityService;
        _analyticsService = analyticsService;
        _deviceTokenRemoteDataProvider = deviceTokenRemoteDataProvider;
    }

    /// <summary>
    /// Registers the stored token for the current employee; the payload has no previous token.
    /// </summary>
    public async Task HandleUserLogIn()
    {
        LogHost.Default.Info("PUTS:HandleUserLogIn");
        try
        {
            var deviceToken = _appPrefsService.DeviceToken;
            // A device that has never received a token sends nothing and records no analytics.
            if (deviceToken == null)
            {
                LogHost.Default.Info("PUTS:HandleUserLogIn:NoToken");
                return;
            }

            if (!_connectivityService.HasConnectivity)
            {
                LogHost.Default.Info("PUTS:HandleUserLogIn:NoNetwork");
                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenLogIn, AnalyticsService.Value.NoNetwork);
                return;
            }

            var currentEmployeeGuid = _appPrefsService.EmployeeGuid;
            LogHost.Default.Info($"PUTS:HandleUserLogIn:CallAPIUpdate:{currentEmployeeGuid}");

            var deviceTokenModel = CreateUpdateModel(deviceToken, null);

            try
            {
                await _deviceTokenRemoteDataProvider.Update(currentEmployeeGuid, deviceTokenModel);

                LogHost.Default.Info("PUTS:HandleUserLogIn:Success");
                _analyticsService.Success(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenLogIn);
            }
            catch (Exception ex)
            {
                // Only the inner exception's message is logged when one exists, to show the
                // underlying cause.
                LogHost.Default.Error("PUTS:HandleUserLogIn:Failed:" + (ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                _analyticsService.Failure(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenLogIn);
            }
        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "PUTS:HandleUserLogIn");
        }
    }

    public async Task HandleUserLogOut()
    {
        LogHost.Default.Info("PUTS:HandleUserLogOut");
        try
        {
            var deviceToken = _appPrefsService.DeviceToken;
            if (deviceToken == null)
            {
                LogHost.Default.Info("PUTS:HandleUserLogOut:NoToken");
                return;
            }

            if (!_connectivityService.HasConnectivity)
            {
                LogHost.Default.Info("PUTS:HandleUserLogOut:NoNetwork");
                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenLogOut, AnalyticsService.Value.NoNetwork);
                return;
            }

            var currentEmployeeGuid = _appPrefsService.EmployeeGuid;
            LogHost.Default.Info($"PUTS:HandleUserLogOut:CallAPIDelete:{currentEmployeeGuid}");

            try
            {
                // Deletion is keyed by the token alone; the employee ID appears only in the log
                // line above.
                await _deviceTokenRemoteDataProvider.Delete(deviceToken);

                LogHost.Default.Info("PUTS:HandleUserLogOut:Success");
                _analyticsService.Success(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenLogOut);
            }
            catch (Exception ex)
            {
                LogHost.Default.Error("PUTS:HandleUserLogOut:Failed:" + (ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                _analyticsService.Failure(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenLogOut);
            }
        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "PUTS:HandleUserLogOut");
        }
    }

    public async Task HandleTokenCheck(string token)
    {
        LogHost.Default.Info("PUTS:HandleTokenCheck:" + token);
        try
        {
            var deviceToken = _appPrefsService.DeviceToken;
            // The first token seen has a stored value of null, so it counts as a change with a
            // null previous token; when the stored value and the argument are both null, nothing
            // happens.
            if (deviceToken == token)
            {
                LogHost.Default.Info("PUTS:HandleTokenCheck:NoChange");
                return;
            }

            LogHost.Default.Info("PUTS:HandleTokenCheck:TokenChanged:" + deviceToken + "->" + token);

            // The new token is saved before the network check, so when the device is offline it is
            // kept and a later HandleUserLogIn sends it, with no previous token.
            _appPrefsService.DeviceToken = token;

            if (!_connectivityService.HasConnectivity)
            {
                LogHost.Default.Info("PUTS:HandleTokenCheck:NoNetwork");
                _analyticsService.Custom(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenChange, AnalyticsService.Value.NoNetwork);
                return;
            }

            var currentEmployeeGuid = _appPrefsService.EmployeeGuid;
            // Guid.Empty means no one is signed in; the token stays saved, but no update is sent.
            if (currentEmployeeGuid != Guid.Empty)
            {
                LogHost.Default.Info($"PUTS:HandleTokenCheck:CallAPIUpdate:{currentEmployeeGuid}");

                // The old stored token goes as PreviousToken so the server can replace it.
                var deviceTokenModel = CreateUpdateModel(token, deviceToken);

                try
                {
                    await _deviceTokenRemoteDataProvider.Update(currentEmployeeGuid, deviceTokenModel);

                    LogHost.Default.Info("PUTS:HandleTokenCheck:Success");
                    _analyticsService.Success(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenChange);
                }
                catch (Exception ex)
                {
                    LogHost.Default.Error("PUTS:HandleTokenCheck:Failed:" + (ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                    _analyticsService.Failure(AnalyticsService.Feature.App, AnalyticsService.Property.PushTokenChange);
                }
            }
            else
            {
                LogHost.Default.Info("PUTS:HandleTokenCheck:NotLoggedIn");
                return;
            }
        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "PUTS:HandleTokenCheck");
        }
    }

    private DeviceToken CreateUpdateModel(string deviceToken, string previousToken)
    {
        // create model

        var provider = _deviceInfoService.Platform == DevicePlatform.iOS ? "apple" : "firebase";

        var appId = _appPrefsService.EnvironmentId;

        var deviceTokenModel = new DeviceToken
        {
            Provider = provider,
            Token = deviceToken,
            PreviousToken = previousToken,
            ApplicationId = appId == 0 ? ApplicationIdGuids.Prod : ApplicationIdGuids.QA,
            ApplicationVersion = _deviceInfoService.AppVersion.ToString(),
            DeviceName = _deviceInfoService.Name,
            LastSeenDate = DateTime.Now,
            OSVersion = _deviceInfoService.OperatingSystemVersion,
            DeviceModel = _deviceInfoService.Model,
            DeviceId = _appPrefsService.InstallId,
        };

        return deviceTokenModel;
    }
}
