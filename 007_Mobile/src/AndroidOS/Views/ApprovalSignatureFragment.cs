/*
 * Presents a signature capture screen: a drawing view, submit and clear buttons, a watermark label
 * and an optional message label. CreateView inflates and styles the layout. It also stops parent
 * views from taking over touch gestures while a stroke is being drawn. Bind turns the button
 * clicks into actions: submit sends the drawn bitmap to SubmitCommand, and clear wipes the drawing
 * view. It also drives the labels' text and the visibility of the watermark, clear button and
 * message from HasSigningStarted and HasMessage. The lifecycle overrides only forward to the base
 * class.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;
using System.Linq.Expressions;
using System.Reactive.Linq;
using View = Android.Views.View;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.ApprovalSignatureFragment")]
public class ApprovalSignatureFragment : BaseFragment<ApprovalSignatureViewModel>
{
    public Button SubmitButton { get; private set; }
    public ImageButton ClearButton { get; private set; }
    public DrawingCaptureView SignatureView { get; private set; }
    public TextView SignatureWatermarkLabel { get; private set; }
    public TextView SignatureMessageLabel { get; private set; }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override void OnStop()
    {
        base.OnStop();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        View view = inflater.Inflate(Mobile.AndroidOS.Resource.Layout.ApprovalSignatureView, container, false);

        SubmitButton = view.FindViewById<Button>(Resource.Id.submitButton)!;
        ClearButton = view.FindViewById<ImageButton>(Resource.Id.clearButton)!;
        SignatureView = view.FindViewById<DrawingCaptureView>(Resource.Id.signatureView)!;
        SignatureWatermarkLabel = view.FindViewById<TextView>(Resource.Id.signatureWatermarkLabel)!;
        SignatureMessageLabel = view.FindViewById<TextView>(Resource.Id.signatureMessageLabel)!;

        // ViewCompat applies the greenButton color state list as the background tint in a way that
        // works across API levels.
        AndroidX.Core.View.ViewCompat.SetBackgroundTintList(SubmitButton, AndroidX.Core.Content.ContextCompat.GetColorStateList(Context, Resource.Color.greenButton));
        SubmitButton.SetTextColor(Android.Graphics.Color.White);

        SignatureView.Touch += (v, e) =>
        {
            View thisView = (View)v;

            // Stops a scrolling parent from intercepting the gesture mid-stroke; the request is
            // released on Up, so scrolling works again once the finger lifts.
            thisView.Parent.RequestDisallowInterceptTouchEvent(true);
            // MaskAction strips the pointer index bits, so Up is recognised however the action
            // value is encoded.
            if ((e.Event.Action & MotionEventActions.MaskAction) == MotionEventActions.Up)
            {
                thisView.Parent.RequestDisallowInterceptTouchEvent(false);
            }

            // Leaving the event unhandled lets the drawing view's own touch processing still
            // receive it and draw the stroke.
            e.Handled = false;
        };

        return view;
    }

    protected override void Bind()
    {
        base.Bind();

        // The cast selects Android's Click event; FromEventPattern adds the handler on subscribe
        // and removes it when the subscription is disposed.
        B(Observable.FromEventPattern(h => ((View)SubmitButton).Click += h, h => ((View)SubmitButton).Click -= h)
            .Subscribe(x =>
            {
                // The bitmap is taken at click time, so it holds exactly what is drawn when submit
                // is pressed.
                ViewModel.SubmitCommand.Execute(SignatureView.GetBitmap());
            })
        );

        B(Observable.FromEventPattern(h => ((View)ClearButton).Click += h, h => ((View)ClearButton).Click -= h)
            .Subscribe(x =>
            {
                // Clearing acts on the drawing view directly, not through a view model command.
                SignatureView.Clear();
            })
        );

        // A two-way binding: the view model and the drawing view share HasSigningStarted, and a
        // change on either side is copied to the other.
        B(this.Bind(ViewModel,
            vm => vm.HasSigningStarted,
            v => v.SignatureView.HasSigningStarted));

        B(this.OneWayBind(ViewModel,
                vm => vm.SignatureWaterMarkText,
                v => v.SignatureWatermarkLabel.Text));

        B(this.OneWayBind(ViewModel,
            vm => vm.SubmitButtonText,
            v => v.SubmitButton.Text));

        // The watermark's non-visible state is Invisible rather than Gone, so its space in the
        // layout stays reserved.
        B(this.OneWayBind(ViewModel,
            vm => vm.HasSigningStarted,
            v => v.SignatureWatermarkLabel.Visibility,
            null,
            new ValueConverters.BoolToViewStatesConverter(ViewStates.Visible, ViewStates.Invisible)));

        // The clear button and the message label use Gone as one of their states, so when hidden
        // they take no space.
        B(this.OneWayBind(ViewModel,
            vm => vm.HasSigningStarted,
            v => v.ClearButton.Visibility,
            null,
            new ValueConverters.BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        B(this.OneWayBind(ViewModel,
            vm => vm.Message,
            v => v.SignatureMessageLabel.Text));

        B(this.OneWayBind(ViewModel,
            vm => vm.HasMessage,
            v => v.SignatureMessageLabel.Visibility,
            null,
            new ValueConverters.BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
    }

    protected override void Unbind()
    {
        base.Unbind();
    }

    [Export("viewModelId")]
    public override string ViewModelId()
    {
        return base.ViewModelId();
    }

    [Export("screenDismissed")]
    public override void ScreenDismissed(string screen, string extras)
    {
        base.ScreenDismissed(screen, extras);
    }

    [Export("backPressed")]
    public override bool BackPressed()
    {
        return base.BackPressed();
    }
}
