/*
 * Drives a PIN-entry sign-in screen. Digits collect in a private _pin field while PinText shows
 * one bullet per entry. Signing in sends a "command" notification carrying this view model's id
 * and the PIN; nothing is checked here. While the error state is shown, digit, clear and sign-in
 * input is ignored. ShowError resets the entry and shows the error for two seconds, then brings
 * the hint back. The constructor sets the job clock button's visibility once, based on the
 * platform.
 */
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Fabric.Services;
using System.Reactive;
using Fabric.Services.Data.JobClock;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    public class SignInViewModel : BaseViewModel
    {
        private string _pinText;
        private bool _isHintVisible;
        private bool _isErrorVisible;
        private bool _isJobClockButtonVisible;
        private string _companyNameText;
        private readonly IAnalyticsService _analyticsService;
        private readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly INotificationService _notificationService;
        private readonly IAppPrefsService _appPrefsService;

        public RelayCommand<string> AddDigitCommand { get; private set; }
        public RelayCommand ClearCommand { get; private set; }
        public RelayCommand SignInCommand { get; private set; }
        public RelayCommand ShowErrorCommand { get; private set; }
        public RelayCommand ShowHelpCommand { get; private set; }
        public RelayCommand ShowJobClockCommand { get; private set; }

        public string PinText
        {
            get { return _pinText; }
            set { this.RaiseAndSetIfChanged(ref _pinText, value); }
        }

        public bool IsHintVisible
        {
            get { return _isHintVisible; }
            set { this.RaiseAndSetIfChanged(ref _isHintVisible, value); }
        }

        public bool IsErrorVisible
        {
            get { return _isErrorVisible; }
            set { this.RaiseAndSetIfChanged(ref _isErrorVisible, value); }
        }

        public bool IsJobClockButtonVisible
        {
            get { return _isJobClockButtonVisible; }
            set { this.RaiseAndSetIfChanged(ref _isJobClockButtonVisible, value); }
        }

        public string CompanyNameText
        {
            get { return _companyNameText; }
            set { this.RaiseAndSetIfChanged(ref _companyNameText, value); }
        }

        /// <summary>
        /// Holds the real digits, while PinText holds only the bullet mask. Every path that changes
        /// one also changes the other.
        /// </summary>
        private string _pin;

        public SignInViewModel(IAnalyticsService analyticsService, IJobClockLocalDataProvider jobClockLocalDataProvider, IDeviceInfoService deviceInfoService, ILocalizationService localizationService, INotificationService notificationService, ISessionService sessionService, IAppPrefsService appPrefsService) : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _jobClockLocalDataProvider = jobClockLocalDataProvider;
            _notificationService = notificationService;
            _deviceInfoService = deviceInfoService;
            _appPrefsService = appPrefsService;

            AddDigitCommand = new RelayCommand<string>(AddDigit);
            ClearCommand = new RelayCommand(Clear);
            SignInCommand = new RelayCommand(SignIn);

            ShowErrorCommand = new RelayCommand(ShowError);
            ShowHelpCommand = new RelayCommand(ShowHelp);
            ShowJobClockCommand = new RelayCommand(ShowJobClock);

            _pin = string.Empty;
            PinText = string.Empty;
            IsHintVisible = true;

            CompanyNameText = _appPrefsService.CompanyName;

            // On any other platform, IsJobClockButtonVisible keeps its default of false.
            switch (_deviceInfoService.Platform)
            {
                case DevicePlatform.iOS:
                    IsJobClockButtonVisible = _appPrefsService.IsJobClockReaderEnabled;
                    break;
                case DevicePlatform.WindowsPhoneStore:
                    IsJobClockButtonVisible = _jobClockLocalDataProvider.HasJobClockLE();
                    break;
            }
        }

        /// <summary>
        /// After the base binding, records that the login view was shown.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            _analyticsService.Show(AnalyticsService.Feature.LoginView);
        }

        private void AddDigit(string value)
        {
            // Entry stops at 10 digits: once _pin holds ten characters, further presses are
            // dropped until Clear or ShowError resets it.
            if (!IsErrorVisible && _pin.Length < 10)
            {
                _pin += value;
                PinText += "•";
                IsHintVisible = false;
            }
        }

        private void Clear()
        {
            if (IsErrorVisible)
                return;

            Reset();
        }

        private void SignIn()
        {
            if (IsErrorVisible)
                return;

            // PinText gains one bullet per accepted AddDigit call, so its length counts entries.
            // Three entries show the snackbar and nothing is sent.
            if (PinText.Length < 4)
            {
                _navigationService.ShowSnackbar("PIN is at least 4 digits");
                return;
            }

            // Sign-in is handed off as a notification. The viewModelId entry lets the receiver
            // identify which view model sent it.
            _notificationService.Notify("command", new Dictionary<string, string>
            {
                ["action"] = "signIn",
                ["viewModelId"] = Id.ToString(),
                ["pin"] = _pin
            });
        }

        private void ShowError()
        {
            Reset();
            IsHintVisible = false;
            IsErrorVisible = true;

            // Fires once after two seconds. It is observed on the main thread scheduler because
            // the callback sets bound properties.
            var timer = Observable.Timer(TimeSpan.FromSeconds(2)).ObserveOn(RxApp.MainThreadScheduler);

            // When the timer fires, the error is hidden and the hint returns, which lets digit,
            // clear and sign-in input through again.
            O(timer.Subscribe(x =>
            {
                IsErrorVisible = false;
                IsHintVisible = true;
            }));
        }

        private void ShowHelp()
        {
            _navigationService.Present(Id, Screen.Help, Extras.Empty);
        }

        private void ShowJobClock()
        {
            _navigationService.Present(Id, Screen.SignInJobClock, Extras.Empty);
        }

        /// <summary>
        /// Clears the digits and the mask together so their lengths stay matched, and shows the
        /// hint again.
        /// </summary>
        private void Reset()
        {
            _pin = string.Empty;
            PinText = string.Empty;
            IsHintVisible = true;
        }
    }
}
