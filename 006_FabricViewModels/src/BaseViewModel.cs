/*
 * Gives view models a shared base: reactive title and busy-state properties, a new Id for each
 * instance, and a Screen value taken from the class name. It also keeps a list of disposables that
 * Unbind releases, and has helpers for localizing text and dismissing the screen. Setup must run
 * before O, Unbind, CloseRequested or Dismiss, because it creates the disposable list, the extras
 * and the navigation reference those use. Subclasses override Bind, Unbind, InitialUpdate and
 * Update as lifecycle hooks.
 */
using System;
using System.Collections.Generic;
using ReactiveUI;
using Fabric.Services;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    public class BaseViewModel : ReactiveObject, IViewModel
    {
        private string _title;
        private bool _isBusyVisible;
        private string _busyText;
        private bool _hasBusyOperationFailed;
        protected ILocalizationService _localizationService;
        protected INavigationService _navigationService;
        protected IPersistentCache _persistentCache;
        /// <summary>
        /// Parsed from the extras string passed to Setup; subclasses read their navigation
        /// arguments from it.
        /// </summary>
        protected Extras _extras;
        private List<IDisposable> _observables;

        public RelayCommand DismissCommand { get; private set; }

        public Guid Id { get; private set; }
        public Screen Screen { get; private set; }

        public INavigationService NavigationService => _navigationService;

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }

        public bool IsBusyVisible
        {
            get => _isBusyVisible;
            set => this.RaiseAndSetIfChanged(ref _isBusyVisible, value);
        }

        public string BusyText
        {
            get => _busyText;
            set => this.RaiseAndSetIfChanged(ref _busyText, value);
        }

        public bool HasBusyOperationFailed
        {
            get => _hasBusyOperationFailed;
            set => this.RaiseAndSetIfChanged(ref _hasBusyOperationFailed, value);
        }

        public void Setup(INavigationService navigationService, string extras)
        {
            _extras = new Extras(extras);
            _navigationService = navigationService;
            _observables = new List<IDisposable>();
            Id = Guid.NewGuid();
            DismissCommand = new RelayCommand(Dismiss);

            // The Screen value is the class name with "ViewModel" removed, so
            // ClockForStatusViewModel needs a Screen member named ClockForStatus; a subclass with
            // no matching member makes Setup throw.
            if (Enum.TryParse(GetType().Name.Replace("ViewModel", string.Empty), out Screen screen))
            {
                Screen = screen;
            }
            else
            {
                throw new Exception("Failed to find Screen enum value for view model " + GetType().Name);
            }
        }

        public BaseViewModel(ILocalizationService localizationService, ISessionService sessionService)
        {
            _localizationService = localizationService;
            // Null when there is no current session, so subclasses have to allow for a missing
            // cache.
            _persistentCache = sessionService.CurrentSession?.PersistentCache;
        }

        /// <summary>
        /// Registers a subscription or other disposable so that Unbind disposes it; this works only
        /// after Setup has created the list.
        /// </summary>
        protected void O(IDisposable disposable)
        {
            _observables.Add(disposable);
        }

        public virtual void Bind()
        {
        }

        /// <summary>
        /// Disposes every registered item and empties the list, so a later Bind can register new
        /// subscriptions without old ones being disposed twice.
        /// </summary>
        public virtual void Unbind()
        {
            foreach (var disposable in _observables)
            {
                disposable.Dispose();
            }
            _observables.Clear();
        }

        public virtual void InitialUpdate()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void ScreenDismissed(Screen screen, string extras)
        {
        }

        /// <summary>
        /// Tells navigation that this screen closed with result cancel, the same extras that
        /// Dismiss sends.
        /// </summary>
        public virtual void CloseRequested()
        {
            _navigationService.Dismiss(Id, Screen, Extras.Create("result", "cancel"));
        }

        protected string L(string str, params object[] args)
        {
            return _localizationService.Localize(str, args);
        }

        protected virtual void Dismiss()
        {
            _navigationService.Dismiss(Id, Screen, Extras.Create("result", "cancel"));
        }
    }
}
