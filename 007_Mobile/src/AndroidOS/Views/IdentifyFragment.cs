/*
 * Drives the identify screen: a message label, a battery label, an identify button and an assign
 * button, whose texts, the assign button's visibility and both commands are bound to the view
 * model. The exported methods let Java code read JobClockSerial and write IdentifyMessage or
 * IsAssignVisible on the view model. Because those properties are bound, such writes reach the
 * views through ReactiveUI rather than by touching the widgets directly.
 */
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.IdentifyFragment")]
public class IdentifyFragment : BaseFragment<IdentifyViewModel>, IIdentifyFragment
{
    private TextView? MessageTextView { get; set; }
    private TextView? BatteryTextView { get; set; }
    private Button? IdentifyButton { get; set; }
    private Button? AssignButton { get; set; }

    protected override View CreateView(LayoutInflater inflater, ViewGroup? container)
    {
        View view = inflater.Inflate(Resource.Layout.fragment_start_identify, container, false)!;
        MessageTextView = view.FindViewById<TextView>(Resource.Id.start_identify_message_view);
        BatteryTextView = view.FindViewById<TextView>(Resource.Id.start_identify_battery_view);
        IdentifyButton = view.FindViewById<Button>(Resource.Id.start_identify_button);
        AssignButton = view.FindViewById<Button>(Resource.Id.start_identify_assign_button);

        return view;
    }

    protected override void Bind()
    {
        base.Bind();

        // Bind labels
        this.Bind(ViewModel!, vm => vm.IdentityButtonText, v => v.IdentifyButton!.Text);
        this.Bind(ViewModel!, vm => vm.AssignButonText, v => v.AssignButton!.Text);
        this.Bind(ViewModel!, vm => vm.IdentifyMessage, v => v.MessageTextView!.Text);
        this.Bind(ViewModel!, vm => vm.BatteryMessage, v => v.BatteryTextView!.Text);
        // Only the assign button's visibility follows the view model; the identify button is
        // always shown.
        this.OneWayBind(ViewModel!, vm => vm.IsAssignVisible, v => v.AssignButton!.Visibility);

        // Bind to commands
        this.BindCommand(ViewModel!, vm => vm.IdentifyCommand, v => v.IdentifyButton!);
        this.BindCommand(ViewModel!, vm => vm.AssignCommand, v => v.AssignButton!);
    }

    #region View Model Methods

    [Export("viewModelId")]
    public override string? ViewModelId()
    {
        return base.ViewModelId();
    }

    [Export("screenDismissed")]
    public override void ScreenDismissed(string screen, string extras)
    {
        // Logs the extras to the console before the base fragment handles the dismissal.
        System.Console.WriteLine("screenDismissed extras: " + extras);
        base.ScreenDismissed(screen, extras);
    }

    [Export("backPressed")]
    public override bool BackPressed()
    {
        return base.BackPressed();
    }

    [Export("getJobClockSerial")]
    public string? GetJobClockSerial()
    {
        // Returns the view model's value unchanged; a null serial is passed through as null.
        return ViewModel!.JobClockSerial;
    }

    [Export("setIdentifyMessage")]
    public void SetIdentifyMessage(string message)
    {
        // Setting the property updates MessageTextView through the Bind call on IdentifyMessage.
        ViewModel!.IdentifyMessage = message;
    }

    [Export("setIsAssignVisible")]
    public void SetIsAssignVisible(bool isVisible)
    {
        // Through the OneWayBind on IsAssignVisible, this shows or hides the assign button.
        ViewModel!.IsAssignVisible = isVisible;
    }

    #endregion View Model Methods
}
