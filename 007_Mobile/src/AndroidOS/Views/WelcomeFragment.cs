/*
 * Shows the welcome screen with a single connect button. The button's background is tinted with
 * the telerikBlue color state list, and its clicks are bound to the view model's
 * SetupConnectCommand. The exported life cycle members let Java call viewModelId, screenDismissed
 * and backPressed, and each one delegates to the base class.
 */
using AndroidX.Core.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;
using AndroidX.Core.View;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.WelcomeFragment")]
public class WelcomeFragment : BaseFragment<WelcomeViewModel>
{
    public Button ConnectButton { get; private set; }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        var view = inflater.Inflate(Resource.Layout.welcome_fragment, container, false);

        this.ConnectButton = view.FindViewById<Button>(Resource.Id.setupConnectButton);
        // ViewCompat applies the tint list across API levels. this.Context must be non-null here,
        // which holds while the fragment is attached and creating its view.
        ViewCompat.SetBackgroundTintList(
            ConnectButton,
            ContextCompat.GetColorStateList(this.Context, Resource.Color.telerikBlue)
        );
        return view;
    }

    protected override void Bind()
    {
        base.Bind();

        // Button clicks execute SetupConnectCommand through ReactiveUI, and the subscription is
        // handed to B.
        this.B(this.BindCommand(this.ViewModel, vm => vm.SetupConnectCommand, v => v.ConnectButton));
    }

    protected override void Unbind()
    {
        base.Unbind();
    }

    #region "Screen life cycle contract"

    /// <summary>
    /// Returns the ViewModelId for use when destroying the UI
    /// </summary>
    [Export("viewModelId")]
    public override string ViewModelId()
    {
        // The override only delegates, so Export can publish the base id under viewModelId.
        return base.ViewModelId();
    }

    /// <summary>
    /// Screen Dismissed handler
    /// </summary>
    [Export("screenDismissed")]
    public override void ScreenDismissed(string screen, string extras)
    {
        base.ScreenDismissed(screen, extras);
    }

    /// <summary>
    /// BackPressed from OS
    /// </summary>
    [Export("backPressed")]
    public override bool BackPressed()
    {
        return base.BackPressed();
    }

    #endregion
}
