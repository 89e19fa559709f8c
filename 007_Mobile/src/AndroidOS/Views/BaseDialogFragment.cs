/*
 * Base for dialog fragments backed by a ReactiveUI view model. OnCreate resolves a navigation
 * service and the view model from the Ioc container, passes in the JSON extras from the arguments,
 * and keeps the fragment instance across configuration changes. OnStart binds the view model and
 * runs its initial update the first time only, and OnStop unbinds it. Subclasses build their view
 * in CreateView and register subscriptions through B; these are disposed when the view is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Fabric.ViewModels;
using ReactiveUI.AndroidX;
using Fabric.Base;
using Android.Content;

namespace Mobile.AndroidOS.Views
{
    public abstract class BaseDialogFragment<TViewModel> : ReactiveDialogFragment<TViewModel> where TViewModel : BaseViewModel
    {
        List<IDisposable> _bindings;
        bool _didInitialUpdate;

        protected abstract View CreateView(LayoutInflater inflater, ViewGroup container);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _bindings = new List<IDisposable>();

            // When the arguments or the key are missing, serialized empty extras are used, so view
            // model Setup always receives a JSON string.
            var extras = Arguments?.GetString("extras") ?? Extras.Empty.ToJson();
            
            RetainInstance = true;
            ViewModel = CreateViewModel(extras);
        }

        /// <summary>
        /// The navigation service is set up with this dialog before the view model receives it.
        /// </summary>
        TViewModel CreateViewModel(string extras)
        {
            var navigationService = Ioc.Container.GetService<INavigationService>();
            navigationService.Setup(this);

            var viewModel = Ioc.Container.GetService<TViewModel>();
            viewModel.Setup(navigationService, extras);

            return viewModel;
        }

        public override View OnCreateView(LayoutInflater inflater,
            ViewGroup container, Bundle savedInstanceState)
            => CreateView(inflater, container);

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            foreach (var binding in _bindings)
            {
                binding.Dispose();
            }
            _bindings.Clear();
        }

        public override void OnStart()
        {
            base.OnStart();
            ViewModel.Bind();

            // The flag lives on the retained instance, so InitialUpdate runs once even when the
            // dialog is stopped and started again.
            if(!_didInitialUpdate)
            {
                _didInitialUpdate = true;
                ViewModel.InitialUpdate();
            }
        }

        public override void OnStop()
        {
            base.OnStop();

            ViewModel.Unbind();
        }

        protected void B(IDisposable disposable)
        {
            _bindings.Add(disposable);
        }
    }
}
