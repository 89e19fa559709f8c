/*
 * Shows a four-step flow (identify, assign, verify, confirm) on one inflated layout and ties each
 * step's views to a MoveViewModel. CreateView inflates the layout and looks up every view into
 * properties. Bind then links those properties to view-model text, visibility flags and commands,
 * so it depends on CreateView having run first. Each step's LinearLayout is shown or hidden by its
 * own view-model flag, so the view model decides which step appears. Exported methods let Java
 * code reach the fragment, including one that pushes a confirm message into the view model.
 */
namespace Mobile.AndroidOS.Views;

using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Java.Interop;
using Mobile.AndroidOS.ValueConverters;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;

/// <summary>
/// The Java name given here is how Java code refers to this managed class, so Java-side references
/// must use exactly this string.
/// </summary>
[Register("mobile.androidos.views.MoveFragment")]
public class MoveFragment : 
    BaseFragment<MoveViewModel>, IMoveFragment
{
    /// <summary>
    /// Views for the identify step. These properties stay null until CreateView assigns them.
    /// </summary>
    LinearLayout IdentifyLayout { get; set; }
    Button IdentifyButton { get; set; }
    Button IdentifyCancelButton { get; set; }
    Button IdentifyNextButton { get; set; }
    TextView IdentifyMessageTextView { get; set; }
    TextView IdentifyBatteryTextView { get; set; }

    /// <summary>
    /// Views for the assign step, filled in by CreateView.
    /// </summary>
    LinearLayout AssignLayout { get; set; }
    Button AssignButton { get; set; }
    Button AssignBackButton { get; set; }
    Button AssignNextButton { get; set; }
    TextView AssignMessageTextView { get; set; }

    /// <summary>
    /// Views for the verify step, filled in by CreateView.
    /// </summary>
    LinearLayout VerifyLayout { get; set; }
    Button VerifyBackButton { get; set; }
    Button VerifyNextButton { get; set; }
    TextView VerifyDateTextView { get; set; }
    TextView VerifyTimeTextView { get; set; }
    TextView VerifyMessageTextView { get; set; }

    /// <summary>
    /// Views for the confirm step, filled in by CreateView.
    /// </summary>
    LinearLayout ConfirmLayout { get; set; }
    TextView ConfirmMessageTextView { get; set; }
    Button ConfirmDoneButton { get; set; }

    /// <summary>
    /// The four step labels, whose text comes from StepOneText through StepFourText.
    /// </summary>
    TextView StepOneTextView { get; set; }
    TextView StepTwoTextView { get; set; }
    TextView StepThreeTextView { get; set; }
    TextView StepFourTextView { get; set; }


    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        // attachToRoot is false because the returned view is attached to the container by the
        // caller, not by the inflater.
        View view = inflater.Inflate(Resource.Layout.move, container, false);

        // The bindings in Bind read these properties, so every id looked up here must exist in the
        // move layout.
        IdentifyLayout = view.FindViewById<LinearLayout>(Resource.Id.identifyLayout);
        IdentifyButton = view.FindViewById<Button>(Resource.Id.identifyButton);
        IdentifyCancelButton = view.FindViewById<Button>(Resource.Id.identifyCancelButton);
        IdentifyNextButton = view.FindViewById<Button>(Resource.Id.identifyNextButton);
        IdentifyMessageTextView = view.FindViewById<TextView>(Resource.Id.identifyMessageTextView);
        IdentifyBatteryTextView = view.FindViewById<TextView>(Resource.Id.identifyBatteryTextView);

        AssignLayout = view.FindViewById<LinearLayout>(Resource.Id.assignLayout);
        AssignButton = view.FindViewById<Button>(Resource.Id.assignButton);
        AssignMessageTextView = view.FindViewById<TextView>(Resource.Id.assignMessageTextView);
        AssignBackButton = view.FindViewById<Button>(Resource.Id.assignBackButton);
        AssignNextButton = view.FindViewById<Button>(Resource.Id.assignNextButton);

        VerifyLayout = view.FindViewById<LinearLayout>(Resource.Id.verifyLayout);
        VerifyDateTextView = view.FindViewById<TextView>(Resource.Id.verifyDateTextView);
        VerifyTimeTextView = view.FindViewById<TextView>(Resource.Id.verifyTimeTextView);
        VerifyMessageTextView = view.FindViewById<TextView>(Resource.Id.verifyMessageTextView);
        VerifyBackButton = view.FindViewById<Button>(Resource.Id.verifyBackButton);
        VerifyNextButton = view.FindViewById<Button>(Resource.Id.verifyNextButton);

        ConfirmLayout = view.FindViewById<LinearLayout>(Resource.Id.confirmLayout);
        ConfirmMessageTextView = view.FindViewById<TextView>(Resource.Id.confirmMessageTextView);
        ConfirmDoneButton = view.FindViewById<Button>(Resource.Id.confirmDoneButton);

        StepOneTextView = view.FindViewById<TextView>(Resource.Id.moveStepOneTextView);
        StepTwoTextView = view.FindViewById<TextView>(Resource.Id.moveStepTwoTextView);
        StepThreeTextView = view.FindViewById<TextView>(Resource.Id.moveStepThreeTextView);
        StepFourTextView = view.FindViewById<TextView>(Resource.Id.moveStepFourTextView);

        return view;
    }


    protected override void Bind()
    {
        base.Bind();

        // Button captions come from the view model rather than the layout, so changing a caption
        // means changing the view model.
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IdentifyButtonText,
            view => view.IdentifyButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IdentifyCancelButtonText,
            view => view.IdentifyCancelButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IdentifyNextButtonText,
            view => view.IdentifyNextButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.AssignButtonText,
            view => view.AssignButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.AssignBackButtonText,
            view => view.AssignBackButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.AssignNextButtonText,
            view => view.AssignNextButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.VerifyBackButtonText,
            view => view.VerifyBackButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.VerifyNextButtonText,
            view => view.VerifyNextButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.ConfirmDoneButtonText,
            view => view.ConfirmDoneButton.Text));

        // The step labels are bound to their own view-model strings, separate from the step
        // layouts' visibility flags.
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.StepOneText,
            view => view.StepOneTextView.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.StepTwoText,
            view => view.StepTwoTextView.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.StepThreeText,
            view => view.StepThreeTextView.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.StepFourText,
            view => view.StepFourTextView.Text));

        // Each step layout's Visibility follows a view-model bool through a
        // BoolToViewStatesConverter built with Gone and Visible. Gone removes the layout from the
        // arrangement instead of leaving blank space, so hidden steps take no room.
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IsIdentifyVisible,
            view => view.IdentifyLayout.Visibility,
            vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IdentifyMessage,
            view => view.IdentifyMessageTextView.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IdentifyBatteryMessage,
            view => view.IdentifyBatteryTextView.Text));

        // BindCommand wires the button's click to the command. In ReactiveUI it also follows the
        // command's CanExecute for the button's Enabled state.
        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.IdentifyCommand,
            view => view.IdentifyButton));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.IdentifyCancelCommand,
            view => view.IdentifyCancelButton));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.IdentifyNextCommand,
            view => view.IdentifyNextButton));

        // The assign layout uses the same Gone/Visible conversion as the identify layout, driven
        // by IsAssignVisible.
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IsAssignVisible,
            view => view.AssignLayout.Visibility,
            vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.AssignMessage,
            view => view.AssignMessageTextView.Text));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.AssignCommand,
            view => view.AssignButton));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.AssignBackCommand,
            view => view.AssignBackButton));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.AssignNextCommand,
            view => view.AssignNextButton));

        //--------------------------------------------------
        // verify
        //--------------------------------------------------
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IsVerifyVisible,
            view => view.VerifyLayout.Visibility,
            vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        // Date and time are shown in separate text views, each bound to its own view-model
        // property with no converter.
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.VerifyDate,
            view => view.VerifyDateTextView.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.VerifyTime,
            view => view.VerifyTimeTextView.Text));

        B(this.OneWayBind(
            ViewModel, 
            viewModel => viewModel!.VerifyMessage,
            view => view.VerifyMessageTextView.Text));

        // Back and Next on the verify step each run their own command, so moving between steps is
        // handled by the view model.
        B(this.BindCommand(
            ViewModel, 
            viewModel => viewModel!.VerifyBackCommand,
            view => view.VerifyBackButton));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.VerifyNextCommand,
            view => view.VerifyNextButton));


        // The confirm layout is shown or hidden the same way as the other steps, driven by
        // IsConfirmVisible.
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IsConfirmVisible,
            view => view.ConfirmLayout.Visibility,
            vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        // ConfirmMessage is also written by SetConfirmMessage, so this binding is how a message
        // set from Java reaches the screen.
        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.ConfirmMessage,
            view => view.ConfirmMessageTextView.Text));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.ConfirmDoneCommand,   
            view => view.ConfirmDoneButton));
     }


    /// <summary>
    /// Re-declared with Export so Java code can call the base implementation on this class under
    /// the name viewModelId.
    /// </summary>
    [Export("viewModelId")]
    public override string ViewModelId()
        => base.ViewModelId();


    /// <summary>
    /// Exported as screenDismissed so Java code can pass the screen name and extras strings to the
    /// base handling.
    /// </summary>
    [Export("screenDismissed")]
    public override void ScreenDismissed(string screen, string extras)
        => base.ScreenDismissed(screen, extras);


    /// <summary>
    /// Exported as backPressed. The bool returned by the base implementation is handed straight
    /// back to the Java caller.
    /// </summary>
    [Export("backPressed")]
    public override bool BackPressed()
        => base.BackPressed();

    /// <summary>
    /// Lets Java code set the confirm text. It throws if ViewModel is still null, so it must only
    /// be called once the view model is attached.
    /// </summary>
    [Export("setConfirmMessage")]
    public void SetConfirmMessage(string message)
    {
        ViewModel!.ConfirmMessage = message;
    }

}
