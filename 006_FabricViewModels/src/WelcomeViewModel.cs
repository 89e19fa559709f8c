/*
 * Drives the welcome screen; its one action requests connection setup only when the device is
 * online, and the lifecycle overrides only call the base class.
 */
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using System.Collections.Generic;

namespace Fabric.ViewModels
{
    public class WelcomeViewModel : BaseViewModel
    {
        readonly IConnectivityService _connectivityService;
        readonly INotificationService _notificationService;

        public RelayCommand SetupConnectCommand { get; private set; }

        public WelcomeViewModel(
            IConnectivityService connectivityService,
            ILocalizationService localizationService,
            INotificationService notificationService,
            ISessionService sessionService)
            : base(localizationService, sessionService)
        {
            _connectivityService = connectivityService;
            _notificationService = notificationService;

            SetupConnectCommand = new RelayCommand(
                SetupConnect
            );
        }

        #region Life cycle

        public override void InitialUpdate()
        {
            base.InitialUpdate();
        }

        public override void Bind()
        {
            base.Bind();
        }

        public override void Unbind()
        {
            base.Unbind();
        }

        public override void ScreenDismissed(Screen screen, string extras)
        {
            base.ScreenDismissed(screen, extras);
        }


        #endregion

        #region Commands

        /// <summary>
        /// When online, posts a command notification that carries this view model's id. When
        /// offline, NetworkAvailable has already shown a snackbar and nothing is sent.
        /// </summary>
        void SetupConnect()
        {
            if (NetworkAvailable())
            {
                _notificationService.Notify("command", new Dictionary<string, string> {
                    { "action", "COMMAND_SETUP_CONNECT" },
                    { "viewModelId", Id.ToString() },
                });
            }
        }

        #endregion

        #region helpers

        /// <summary>
        /// Returns whether the device is connected. When it is not, it also shows the
        /// connection-required snackbar, so callers only need to check the result.
        /// </summary>
        bool NetworkAvailable()
        {
            if (!_connectivityService.HasConnectivity)
            {
                _navigationService.ShowSnackbar("MitaTo Mobile requires an internet connection. Establish a connection and try again.");
                return false;
            }
            return true;
        }
        #endregion
    }
}
