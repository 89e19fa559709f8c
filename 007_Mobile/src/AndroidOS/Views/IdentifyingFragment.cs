/*
 * Shows a progress screen whose status label follows the view model's Status text. The progress
 * bar is looked up from the layout but given no binding. Like the other fragments, it exposes
 * viewModelId, screenDismissed and backPressed to Java, each handled by the base fragment.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using AndroidX.RecyclerView.Widget;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;
using Mobile.AndroidOS.ValueConverters;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.IdentifyingFragment")]
public class IdentifyingFragment : BaseFragment<IdentifyingViewModel>
{
    #region Properties

    private ProgressBar? StatusProgressBar { get; set; }
    private TextView? StatusTextView { get; set; }

    #endregion Properties

    #region View Methods

    protected override View CreateView(LayoutInflater inflater, ViewGroup? container)
    {
        // The layout is inflated without attaching it to the container, which is used only for
        // layout parameters.
        View view = inflater.Inflate(Resource.Layout.fragment_identifying, container, false)!;
        StatusProgressBar = view.FindViewById<ProgressBar>(Resource.Id.fragment_identifying_progressbar);
        StatusTextView = view.FindViewById<TextView>(Resource.Id.fragment_identifying_statustextview);

        return view;
    }

    protected override void Bind()
    {
        // Base bindings are set up first, then the one status label binding is added.
        base.Bind();

        // Bind labels
        this.Bind(ViewModel!, vm => vm.Status, v => v.StatusTextView!.Text);
    }

    #endregion View Methods

    #region View Model Methods

    [Export("viewModelId")]
    public override string? ViewModelId()
    {
        return base.ViewModelId();
    }

    [Export("screenDismissed")]
    public override void ScreenDismissed(string screen, string extras)
    {
        base.ScreenDismissed(screen, extras);
    }
    /// <summary>
    /// Returns the base fragment's answer for the back press unchanged.
    /// </summary>
    [Export("backPressed")]
    public override bool BackPressed()
    {
        return base.BackPressed();
    }

    #endregion View Model Methods
}
