/*
 * Provides a PIN-pad sign-in screen. CreateView inflates the layout and caches ten digit buttons,
 * job-clock, help, clear and sign-in controls, and the PIN, hint, error and company-name views.
 * Bind pushes view-model texts and visibility flags into those views and routes every button to a
 * view-model command. Each digit button feeds its own digit string into the shared
 * AddDigitCommand. The exported members publish the screen life cycle contract and a showError
 * entry point to Java under fixed names. Most of them pass straight to the base class, and
 * showError runs the view model's ShowErrorCommand.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;
using System.Reactive.Linq;
using Fabric.Services;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.SignInFragment")]
public class SignInFragment : BaseFragment<SignInViewModel>, ISignInFragment
{
    private Button Button1 { get; set; }
    private Button Button2 { get; set; }
    private Button Button3 { get; set; }
    private Button Button4 { get; set; }
    private Button Button5 { get; set; }
    private Button Button6 { get; set; }
    private Button Button7 { get; set; }
    private Button Button8 { get; set; }
    private Button Button9 { get; set; }
    private Button Button0 { get; set; }
    private Button JobClockButton { get; set; }
    private ImageButton HelpImageButton { get; set; }
    private ImageButton ClearImageButton { get; set; }
    private ImageButton SignInImageButton { get; set; }
    private TextView PinTextView { get; set; }
    private TextView HintTextView { get; set; }
    private LinearLayout ErrorLayout { get; set; }
    private TextView CompanyNameTextView { get; set; }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        // attachToRoot is false; the returned view is attached by the fragment machinery.
        var view = inflater.Inflate(Resource.Layout.signin_fragment, container, false);

        this.Button1 = view.FindViewById<Button>(Resource.Id.button1);
        this.Button2 = view.FindViewById<Button>(Resource.Id.button2);
        this.Button3 = view.FindViewById<Button>(Resource.Id.button3);
        this.Button4 = view.FindViewById<Button>(Resource.Id.button4);
        this.Button5 = view.FindViewById<Button>(Resource.Id.button5);
        this.Button6 = view.FindViewById<Button>(Resource.Id.button6);
        this.Button7 = view.FindViewById<Button>(Resource.Id.button7);
        this.Button8 = view.FindViewById<Button>(Resource.Id.button8);
        this.Button9 = view.FindViewById<Button>(Resource.Id.button9);
        this.Button0 = view.FindViewById<Button>(Resource.Id.button0);
        this.JobClockButton = view.FindViewById<Button>(Resource.Id.buttonJobClock);
        this.HelpImageButton = view.FindViewById<ImageButton>(Resource.Id.helpImageButton);
        this.ClearImageButton = view.FindViewById<ImageButton>(Resource.Id.clearImageButton);
        this.SignInImageButton = view.FindViewById<ImageButton>(Resource.Id.signInImageButton);
        this.PinTextView = view.FindViewById<TextView>(Resource.Id.pinTextView);
        this.HintTextView = view.FindViewById<TextView>(Resource.Id.hintTextView);
        this.ErrorLayout = view.FindViewById<LinearLayout>(Resource.Id.errorLayout);
        this.CompanyNameTextView = view.FindViewById<TextView>(Resource.Id.companyNameTextView);
        return view;
    }


    protected override void Bind()
    {
        base.Bind();

        // PinText is the only source of the PIN display. The digit buttons change it only through
        // the view model.
        this.B(this.OneWayBind(this.ViewModel, vm => vm.PinText, v => v.PinTextView.Text));
        // These bool flags are bound to Visibility with no converter passed, so the conversion
        // rests on the binding converters ReactiveUI has registered.
        this.B(this.OneWayBind(this.ViewModel, vm => vm.IsHintVisible, v => v.HintTextView.Visibility));
        this.B(this.OneWayBind(this.ViewModel, vm => vm.IsErrorVisible, v => v.ErrorLayout.Visibility));
        this.B(this.OneWayBind(this.ViewModel, vm => vm.IsJobClockButtonVisible, v => v.JobClockButton.Visibility));
        this.B(this.OneWayBind(this.ViewModel, vm => vm.CompanyNameText, v => v.CompanyNameTextView.Text));

        // These four commands are bound with no parameter, so each click executes its command
        // directly.
        this.B(this.BindCommand(this.ViewModel, vm => vm.ShowHelpCommand, v => v.HelpImageButton));
        this.B(this.BindCommand(this.ViewModel, vm => vm.SignInCommand, v => v.SignInImageButton));
        this.B(this.BindCommand(this.ViewModel, vm => vm.ClearCommand, v => v.ClearImageButton));
        this.B(this.BindCommand(this.ViewModel, vm => vm.ShowJobClockCommand, v => v.JobClockButton));

        // Observable.Return gives each button a constant parameter. For example, tapping Button7
        // executes AddDigitCommand with "7", and the view model decides how PinText grows.
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button0, Observable.Return("0")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button1, Observable.Return("1")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button2, Observable.Return("2")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button3, Observable.Return("3")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button4, Observable.Return("4")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button5, Observable.Return("5")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button6, Observable.Return("6")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button7, Observable.Return("7")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button8, Observable.Return("8")));
        this.B(this.BindCommand(this.ViewModel, vm => vm.AddDigitCommand, v => v.Button9, Observable.Return("9")));
    }


    protected override void Unbind()
    {
        // Unbind adds nothing to the base behaviour.
        base.Unbind();
    }

    #region "Screen life cycle contract"
    
    /// <summary>
    /// Returns the ViewModelId for use when destroying the UI
    /// </summary>
    [Export("viewModelId")]
    public override string ViewModelId()
    {
        // The override only delegates, so the Export attribute can publish it to Java as
        // viewModelId.
        return base.ViewModelId();
    }

    /// <summary>
    /// Screen Dismissed handler
    /// </summary>
    [Export("screenDismissed")]
    public override void ScreenDismissed(string screen, string extras)
    {
        // The override delegates unchanged so the base handling runs when Java calls
        // screenDismissed.
        base.ScreenDismissed(screen, extras);
    }

    /// <summary>
    /// BackPressed from OS
    /// </summary>
    [Export("backPressed")]
    public override bool BackPressed()
    {
        // The base result decides whether the back press counts as handled.
        return base.BackPressed();
    }

    /// <summary>
    /// Lets Java-side code ask the view model to show its error state through ShowErrorCommand,
    /// with no command parameter.
    /// </summary>
    [Export("showError")]
    public void ShowError()
    {
        this.ViewModel.ShowErrorCommand.Execute(null);
    }
    #endregion
}
