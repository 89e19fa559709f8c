/*
 * Runs a short paged walkthrough of the time card screen. The static ShouldShowGuide check decides
 * whether to offer it, and InitialUpdate shows the first page and records in the session's
 * persistent cache that the guide was seen. Each button tap then advances one page, and the last
 * tap dismisses the guide. The current page is held in a zero-based counter, and a fourth page
 * exists only for users allowed to clock for others.
 */
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using ReactiveUI;

namespace Fabric.ViewModels
{
    public class TimeCardGuideViewModel : BaseViewModel
    {
        private bool _isPage1Visible;
        private bool _isPage2Visible;
        private bool _isPage3Visible;
        private bool _isPage4Visible;
        private string _buttonText;
        private string _featureTitleText;
        private string _page1Text;
        private string _page2Text;
        private string _page3Text;
        private string _page4Text;
        private readonly ISessionService _sessionService;
        private readonly IUserPermissionService _userPermissionService;
        /// <summary>
        /// Zero-based index of the page being shown. It starts at 0 (page 1) and only increases,
        /// because ButtonTap is the only code that changes it.
        /// </summary>
        private int _featurePage;

        public RelayCommand ButtonTapCommand { get; }

        public bool IsPage1Visible
        {
            get => _isPage1Visible;
            set => this.RaiseAndSetIfChanged(ref _isPage1Visible, value);
        }

        public bool IsPage2Visible
        {
            get => _isPage2Visible;
            set => this.RaiseAndSetIfChanged(ref _isPage2Visible, value);
        }

        public bool IsPage3Visible
        {
            get => _isPage3Visible;
            set => this.RaiseAndSetIfChanged(ref _isPage3Visible, value);
        }

        public bool IsPage4Visible
        {
            get => _isPage4Visible;
            set => this.RaiseAndSetIfChanged(ref _isPage4Visible, value);
        }

        public string ButtonText
        {
            get => _buttonText;
            set => this.RaiseAndSetIfChanged(ref _buttonText, value);
        }

        public string FeatureTitleText
        {
            get => _featureTitleText;
            set => this.RaiseAndSetIfChanged(ref _featureTitleText, value);
        }

        public string Page1Text
        {
            get => _page1Text;
            set => this.RaiseAndSetIfChanged(ref _page1Text, value);
        }

        public string Page2Text
        {
            get => _page2Text;
            set => this.RaiseAndSetIfChanged(ref _page2Text, value);
        }

        public string Page3Text
        {
            get => _page3Text;
            set => this.RaiseAndSetIfChanged(ref _page3Text, value);
        }

        public string Page4Text
        {
            get => _page4Text;
            set => this.RaiseAndSetIfChanged(ref _page4Text, value);
        }

        public TimeCardGuideViewModel(ILocalizationService localizationService, ISessionService sessionService, IUserPermissionService userPermissionService)
            : base(localizationService, sessionService)
        {
            _sessionService = sessionService;
            _userPermissionService = userPermissionService;
            ButtonTapCommand = new RelayCommand(ButtonTap);
        }

        /// <summary>
        /// The cache write at the end is what makes ShouldShowGuide return false from then on. The
        /// guide is therefore marked as seen as soon as it opens, not when the user finishes it.
        /// </summary>
        public override void InitialUpdate()
        {
            base.InitialUpdate();
            IsPage1Visible = true;
            ButtonText = L("Next");
            FeatureTitleText = L("Time Cards");
            Page1Text = L("Tap arrow to see punch details.");
            Page2Text = L("Use arrows to change the date range.");
            Page3Text = L("Tap to update time card information.");
            Page4Text = L("Select to see other employee time.");
            _sessionService.CurrentSession.PersistentCache.Put("TimeCardGuideViewModel.Guide1", true);
        }

        public override void Unbind()
        {
            base.Unbind();
        }

        private void ButtonTap()
        {
            // The fourth page exists only for users who may clock for others. Without that
            // permission, taps 1 and 2 show pages 2 and 3, with tap 2 also switching the button to
            // "Got it!", and tap 3 reaches lastPage and dismisses. With it, tap 3 shows page 4
            // with "Got it!" and tap 4 dismisses.
            var lastPage = 3;
            if(_userPermissionService.CanClockForOthers || _userPermissionService.CanClockForOthersAtAnyTime)
            {
                lastPage = 4;
            }
            _featurePage++;
            if (_featurePage == lastPage)
            {
                Dismiss();
                return;
            }

            if (_featurePage == lastPage - 1)
            {
                ButtonText = L("Got it!");
            }

            // For indices 0 to 3 exactly one of these flags is true, so a single page is visible
            // at a time.
            IsPage1Visible = _featurePage == 0;
            IsPage2Visible = _featurePage == 1;
            IsPage3Visible = _featurePage == 2;
            IsPage4Visible = _featurePage == 3;
        }

        public static bool ShouldShowGuide(IUserPermissionService userPermissionService, ISessionService sessionService)
        {
            // A missing cache entry counts as not seen. The guide is therefore offered to any user
            // who can view time cards until InitialUpdate has stored the flag once.
            if (userPermissionService.CanViewTimeCard && (sessionService.CurrentSession.PersistentCache.GetBool("TimeCardGuideViewModel.Guide1") ?? false) == false)
            {
                return true;
            }
            return false;
        }
    }
}
