/*
 * Base for screen fragments with a ReactiveUI view model. OnCreate resolves the navigation
 * service. It then either creates the view model from the JSON extras in the arguments or, when
 * retention is requested, reuses one kept in the current session's cache under its Guid, which
 * OnSaveInstanceState writes into the saved state. OnStart binds the view model, then the
 * fragment's own subscriptions, and then runs the view model's initial update, which can be
 * delayed until the fragment's menu becomes visible; OnStop undoes both bindings. Bind also drives
 * a full-window busy overlay from the view model's IsBusyVisible, BusyText and
 * HasBusyOperationFailed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using Fabric.Base;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.ViewModels;
using ReactiveUI;
using ReactiveUI.AndroidX;

namespace Mobile.AndroidOS.Views
{
	public abstract class BaseFragment<TViewModel> : ReactiveFragment<TViewModel>, IHostedFragment, IBaseFragment
		where TViewModel : BaseViewModel
	{
		/// <summary>
		/// Argument keys read in OnCreate. RetainViewModelKey is also written to the saved state,
		/// so a recreated fragment keeps the same choice.
		/// </summary>
		public const string RetainViewModelKey = "baseFragment.retainViewModel";
		public const string DelayInitialUpdateUntilVisibleKey = "baseFragment.delayInitialUpdateUntilVisible";
		const string ViewModelIdKey = "baseFragment.viewModelId";
        const string ViewModelCacheKey = "baseFragment.viewModel";

        INavigationService _navigationService;
        List<IDisposable> _bindings;
        bool _didInitialUpdate;
        bool _retainViewModel;
        bool _delayInitialUpdateUntilVisible;
        bool _isBound;
        /// <summary>
        /// Subclasses set this to true to run the view model's InitialUpdate on every start or
        /// visibility change, not only the first.
        /// </summary>
        protected bool _alwaysUpdate = false;

        View _busyView { get; set; }
        public bool BusyViewOperationFailed { get; set; }
        public string BusyViewMessage { get; set; }

        /// <summary>
        /// True while an overlay view exists. The setter acts only on transitions, so setting true
        /// twice adds one overlay. It stays true during the hide animation, because _busyView is
        /// cleared only when that animation ends.
        /// </summary>
        public bool IsBusyViewVisible 
        {
            get
            {
                return _busyView != null;
            }
            set
            {
                if(_busyView == null && value.Equals(true))
                {
                    ShowBusyView();
                }

                if(_busyView != null && value.Equals(false))
                {
                    HideBusyView();
                }
            }
        }

		protected abstract View CreateView(LayoutInflater inflater, ViewGroup container);

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

            _bindings = new List<IDisposable>();
            _navigationService = Ioc.Container.GetService<INavigationService>();
            _navigationService.Setup(this);

			// GetBoolean returns false for a missing key; the null check covers a fragment created
			// without arguments.
			_delayInitialUpdateUntilVisible = Arguments?.GetBoolean(DelayInitialUpdateUntilVisibleKey) ?? false;
			var extras = Arguments?.GetString("extras") ?? Extras.Empty.ToJson();

            RetainInstance = true;
            // On first creation the choice comes from the arguments; after recreation it comes
            // from the saved state written by OnSaveInstanceState.
            _retainViewModel = savedInstanceState == null ? Arguments?.GetBoolean(RetainViewModelKey) ?? false :
                savedInstanceState.GetBoolean(RetainViewModelKey);

            if (_retainViewModel)
            {
                var service = Ioc.Container.GetService<ISessionService>();

                // Without a session the cache is a throwaway dictionary, so a view model is still
                // created but can't be found again after recreation.
                var cache = service.CurrentSession != null ? service.CurrentSession.Cache.GetOrAddValue(ViewModelCacheKey,
                    () => new Dictionary<Guid, BaseViewModel>()) : new Dictionary<Guid, BaseViewModel>();


                // Restores first; a miss (no saved state, an unparsable id, or no cache entry)
                // creates a fresh view model. Either way the view model is then stored under its
                // Id, so the next recreation finds it.
                ViewModel = RestoreViewModel(cache, savedInstanceState) ?? CreateViewModel(extras);

                cache[ViewModel.Id] = ViewModel;

                // A reused view model still holds the navigation service set up by the fragment
                // that created it; pointing its Owner at this instance ties it to the live
                // fragment.
                if (ViewModel.NavigationService is Mobile.AndroidOS.Services.NavigationService nav)
                {
                    nav.Owner = this;
                }
            }
            else
            {
                ViewModel = CreateViewModel(extras);
            }
		}

		/// <summary>
		/// Each new view model gets this fragment's navigation service and the extras JSON.
		/// </summary>
		TViewModel CreateViewModel(string extras)
		{
            var viewModel = Ioc.Container.GetService<TViewModel>();
            viewModel.Setup(_navigationService, extras);

			return viewModel;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutBoolean(RetainViewModelKey, _retainViewModel);

			if (_retainViewModel)
			{
				outState.PutString(ViewModelIdKey, ViewModel.Id.ToString());
			}
		}

		public override View OnCreateView(LayoutInflater inflater,
			ViewGroup container, Bundle savedInstanceState)
			=> CreateView(inflater, container);

		public override void OnStart()
		{
			base.OnStart();
            ViewModel.Bind();

            Bind();

            // Without the delay flag this is called on every start, but ViewModelInitialUpdate
            // lets it through only once. With the flag it waits for SetMenuVisibility(true),
            // unless the menu is already visible.
            if (!_delayInitialUpdateUntilVisible || IsMenuVisible)
                ViewModelInitialUpdate();
        }

		public override void OnStop()
		{
			base.OnStop();
			Unbind();

			ViewModel.Unbind();
        }

		public override void SetMenuVisibility(bool menuVisible)
		{
			base.SetMenuVisibility(menuVisible);

			// When the menu becomes visible and the delay flag is set, the delayed initial update
			// runs here.
			if (menuVisible && _delayInitialUpdateUntilVisible)
				ViewModelInitialUpdate();
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
            if (data != null)
            {
                Screen screen;
                // An unknown or missing screen name leaves screen at the enum's default value;
                // extras may be null.
                Enum.TryParse<Screen>(data.Extras.GetString("screen"), out screen);

                var extras = data.Extras.GetString("extras");

                LogHost.Default.Debug($"BAFR:OnActivityResult:{screen}:{extras}");

                ViewModel.ScreenDismissed(screen, extras);
            }
        }

		/// <summary>
		/// Runs InitialUpdate once per fragment instance, or every time when _alwaysUpdate is true.
		/// A view model restored from the cache counts as already updated.
		/// </summary>
		protected virtual void ViewModelInitialUpdate()
		{
            if (!_didInitialUpdate || _alwaysUpdate == true)
            {
                _didInitialUpdate = true;
                ViewModel.InitialUpdate();
            }
		}

		protected void B(IDisposable disposable)
		{
			_bindings.Add(disposable);
		}

		protected virtual void Bind()
		{
            _isBound = true;

            // Subscriptions are recreated on each start and disposed on each stop, so an override
            // of Bind must call base and register its own subscriptions with B.
            B(ViewModel.WhenAnyValue(vm => vm.Title).Subscribe(title => Activity.Title = title));

            // Binding to this property goes through its setter, so the view model showing or
            // hiding busy adds the overlay or animates it out.
            B(this.OneWayBind(ViewModel, vm => vm.IsBusyVisible, v => v.IsBusyViewVisible));

            // Stores the text for the next ShowBusyView and, if an overlay is showing, updates it
            // live; blank text hides the label instead.
            B(ViewModel.WhenAnyValue(x => x.BusyText)
                        .Subscribe(obj => 
                        {
                        	BusyViewMessage = obj;
                        	if(IsBusyViewVisible) 
                        	{
                        		var busyViewText = _busyView.FindViewById<TextView>(Resource.Id.busyTextView);
                        		if(string.IsNullOrWhiteSpace(BusyViewMessage)) 
                        		{
                        			busyViewText.Visibility = ViewStates.Gone;
                        		}
                        		else
                        		{
                        			busyViewText.Text = BusyViewMessage;
                        		}
                        	}
                        })
                    );

            B(this.OneWayBind(ViewModel, vm => vm.HasBusyOperationFailed, v => v.BusyViewOperationFailed));
        }

        protected virtual void Unbind()
        {
            _isBound = false;

            foreach (var binding in _bindings)
            {
                binding.Dispose();
            }
            _bindings.Clear();
        }

        public void ShowBusyView()
        {
        	// The overlay is added to the window's root view rather than the fragment's own
        	// layout, so it covers the whole screen. It is inflated with attachToRoot false and
        	// then added explicitly, so _busyView holds the overlay itself.
        	var rootView = (ViewGroup)View.RootView;

        	_busyView = LayoutInflater.Inflate(Resource.Layout.busy_view, rootView, false);

        	var busyViewText = _busyView.FindViewById<TextView>(Resource.Id.busyTextView);
        	if(string.IsNullOrWhiteSpace(BusyViewMessage)) 
        	{
        		busyViewText.Visibility = ViewStates.Gone;
        	} 
        	else
        	{
        		busyViewText.Text = BusyViewMessage;
        	}

        	rootView.AddView(_busyView);
        }

        /// <summary>
        /// Fades the label and progress bar out over 500 ms. On success, a checkmark grows from
        /// zero to full size while fading in over 1000 ms; when that ends, the overlay is removed,
        /// completion receives true, and _busyView is cleared. On failure, the overlay is set Gone
        /// at once, stays in the hierarchy, and completion is not called. Requires an overlay to
        /// exist.
        /// </summary>
        public void HideBusyView(Action<bool> completion = null)
        {
        	var busyViewText = _busyView.FindViewById<TextView>(Resource.Id.busyTextView);
        	var progressBar = _busyView.FindViewById<ProgressBar>(Resource.Id.busyViewProgressBar);

        	var outbusyViewTextAnimation = new AlphaAnimation(1.0f, 0.0f);
        	outbusyViewTextAnimation.Duration = 500;
        	outbusyViewTextAnimation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) => {
        		busyViewText.Visibility = ViewStates.Gone;
        	};

        	busyViewText.StartAnimation(outbusyViewTextAnimation);

        	var outProgressBarAnimation = new AlphaAnimation(1.0f, 0.0f);
        	outProgressBarAnimation.Duration = 500;
        	progressBar.StartAnimation (outProgressBarAnimation);
        	outProgressBarAnimation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) => {
        		progressBar.Visibility = ViewStates.Gone;
        	};

        	var alphaAnimation = new AlphaAnimation(0f, 1.0f);
        	alphaAnimation.Duration = 1000;

            // A pivot of 0.5 relative to self on both axes makes the scale grow from the image
            // centre; FillAfter keeps the final full size.
            var scaleAnimation = new ScaleAnimation(0.0f, 1.0f, 0.0f, 1.0f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
            scaleAnimation.FillAfter = true;
            scaleAnimation.FillEnabled = true;
        	scaleAnimation.Duration = 1000;

        	var combindedAnimation = new AnimationSet(true);
        	combindedAnimation.AddAnimation(alphaAnimation);
        	combindedAnimation.AddAnimation(scaleAnimation);

        	combindedAnimation.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) => {
        		((ViewGroup)View.RootView).RemoveView(this._busyView);
        		completion?.Invoke(true);
        		_busyView = null;
        	};

        	if(!BusyViewOperationFailed)
        	{
        		var checkMarkImage = _busyView.FindViewById<ImageView>(Resource.Id.busyViewCheckmarkImageView);
        		checkMarkImage.Visibility = ViewStates.Visible;
        		checkMarkImage.StartAnimation(combindedAnimation);
        	}
        	else
        	{
        		_busyView.Visibility = ViewStates.Gone;
        	}
        }

        public virtual string ViewModelId()
		{
			return this.ViewModel.Id.ToString();
		}

		/// <summary>
		/// Enum.Parse throws ArgumentException when screen doesn't name a Screen member, unlike the
		/// TryParse used in OnActivityResult.
		/// </summary>
		public virtual void ScreenDismissed(String screen, String extras)
		{
			this.ViewModel.ScreenDismissed((Screen)Enum.Parse(typeof(Screen), screen), extras);
		}

		/// <summary>
		/// Always reports the back press as handled; the view model is asked to close.
		/// </summary>
		public virtual bool BackPressed()
		{
			this.ViewModel.CloseRequested();
			return true;
		}

        /// <summary>
        /// Returns null when there is no saved state, when the id doesn't parse, or when the cache
        /// lookup yields no view model. A hit marks the initial update as done, so the restored
        /// view model isn't initialised again.
        /// </summary>
        TViewModel RestoreViewModel(Dictionary<Guid, BaseViewModel> cache, Bundle savedInstanceState)
        {
            TViewModel viewModel = null;
            if (savedInstanceState != null)
            {
                Guid viewModelId;
                if (Guid.TryParse(savedInstanceState.GetString(ViewModelIdKey) ?? string.Empty, out viewModelId))
                {
                    viewModel = cache.GetValue<TViewModel, Guid, BaseViewModel>(viewModelId);

                    if (viewModel != null)
                        _didInitialUpdate = true;
                }
            }

            return viewModel;
        }

	}
}
