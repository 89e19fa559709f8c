// Stands in for ReactiveUI.AndroidX (ReactiveFragment<T>, ReactiveDialogFragment<T>) and ReactiveUI's Android command binding of views.
using System;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using Android.Views;
using Splat;

namespace ReactiveUI.AndroidX
{
	public class ReactiveFragment<TViewModel> : global::AndroidX.Fragment.App.Fragment, IViewFor<TViewModel>, INotifyPropertyChanged, ICanActivate
		where TViewModel : class
	{
		readonly ReactiveState state = new ReactiveState ();
		TViewModel viewModel;

		static ReactiveFragment () => ViewCommandBinder.Register ();

		public event PropertyChangedEventHandler PropertyChanged;

		public TViewModel ViewModel
		{
			get => viewModel;
			// Raises PropertyChanged on every set, even for the same value; ReactiveUI's fragments
			// raise it only when the view model changes.
			set { viewModel = value; PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (nameof (ViewModel))); }
		}

		object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel) value; }

		public IObservable<Unit> Activated => state.Activated;
		public IObservable<Unit> Deactivated => state.Deactivated;

		public override void OnResume () { base.OnResume (); state.Activated.OnNext (Unit.Default); }
		public override void OnPause () { base.OnPause (); state.Deactivated.OnNext (Unit.Default); }
	}

	public class ReactiveDialogFragment<TViewModel> : global::AndroidX.Fragment.App.DialogFragment, IViewFor<TViewModel>, INotifyPropertyChanged, ICanActivate
		where TViewModel : class
	{
		readonly ReactiveState state = new ReactiveState ();
		TViewModel viewModel;

		static ReactiveDialogFragment () => ViewCommandBinder.Register ();

		public event PropertyChangedEventHandler PropertyChanged;

		public TViewModel ViewModel
		{
			get => viewModel;
			set { viewModel = value; PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (nameof (ViewModel))); }
		}

		object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel) value; }

		public IObservable<Unit> Activated => state.Activated;
		public IObservable<Unit> Deactivated => state.Deactivated;

		public override void OnResume () { base.OnResume (); state.Activated.OnNext (Unit.Default); }
		public override void OnPause () { base.OnPause (); state.Deactivated.OnNext (Unit.Default); }
	}

	sealed class ReactiveState
	{
		public readonly Subject<Unit> Activated = new Subject<Unit> ();
		public readonly Subject<Unit> Deactivated = new Subject<Unit> ();
	}

	/// <summary>Binds a command to a view as ReactiveUI does on Android: a click executes it, and Enabled follows CanExecute.</summary>
	sealed class ViewCommandBinder : ICreatesCommandBinding
	{
		static bool registered;

		internal static void Register ()
		{
			if (registered)
				return;
			registered = true;
			Locator.CurrentMutable.Register (() => new ViewCommandBinder (), typeof (ICreatesCommandBinding));
		}

		public int GetAffinityForObject (Type type, bool hasEventTarget) => typeof (View).IsAssignableFrom (type) && !hasEventTarget ? 10 : 0;

		public IDisposable BindCommandToObject (ICommand command, object target, IObservable<object> commandParameter)
		{
			var view = (View) target;
			object parameter = null;
			var sub = commandParameter.Subscribe (p => parameter = p);
			void Sync (object s, EventArgs e) => view.Enabled = command.CanExecute (parameter);
			void Click (object s, EventArgs e) { if (command.CanExecute (parameter)) command.Execute (parameter); }
			Sync (null, null);
			command.CanExecuteChanged += Sync;
			view.Click += Click;
			return Disposable.Create (() => { sub.Dispose (); command.CanExecuteChanged -= Sync; view.Click -= Click; });
		}

		/// <summary>
		/// Binding to a named event does nothing and returns an empty disposable; ReactiveUI's
		/// binders subscribe to that event.
		/// </summary>
		public IDisposable BindCommandToObject<TEventArgs> (ICommand command, object target, IObservable<object> commandParameter, string eventName) => Disposable.Empty;
	}
}
