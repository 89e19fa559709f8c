/*
 * Shows a recollect screen bound to a RecollectViewModel, with a message, a battery line, a
 * recollect button, a details button and a spinner of date ranges. CreateView finds the views, and
 * Bind links them to view-model text and commands. Bind also keeps the spinner's selected position
 * and the view model's SelectedRange index in step in both directions.
 */
namespace Mobile.AndroidOS.Views;

using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;
using System;
using System.Linq;

/// <summary>
/// The Java name given here is how Java code refers to this managed class.
/// </summary>
[Register("mobile.androidos.views.RecollectFragment")]
public class RecollectFragment : 
    BaseFragment<RecollectViewModel>
{
    TextView MessageTextView { get; set; }
    TextView BatteryTextView { get; set; }
    Button RecollectButton { get; set; }
    Button DetailsButton { get; set; }
    Spinner DateRangeSpinner { get; set; }
    TextView RecollectMessageTextView { get; set; }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        // attachToRoot is false because the caller, not the inflater, attaches the returned view
        // to the container.
        View view = inflater.Inflate(Resource.Layout.recollect, container, false);

        MessageTextView = view.FindViewById<TextView>(Resource.Id.collectMessageTextView);
        BatteryTextView = view.FindViewById<TextView>(Resource.Id.batteryTextView);
        RecollectButton = view.FindViewById<Button>(Resource.Id.recollectButton);
        DetailsButton = view.FindViewById<Button>(Resource.Id.collectDetailsButton);
        DateRangeSpinner = view.FindViewById<Spinner>(Resource.Id.collectDateRangeSpinner);
        RecollectMessageTextView = view.FindViewById<TextView>(Resource.Id.recollectMessageTextView);

        return view;
    }

    protected override void Bind()
    {
        base.Bind();

        // Captions and messages are bound one way from the view model, so edits made to these
        // views are not read back.
        B(this.OneWayBind(
            ViewModel, 
            viewModel => viewModel!.RecollectButtonText,
            view => view.RecollectButton.Text));

        B(this.OneWayBind(    
            ViewModel, 
            viewModel => viewModel!.DetailsButtonText,
            view => view.DetailsButton.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.RecollectMessageText,
            view => view.RecollectMessageTextView.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.CollectMessage,
            view => view.MessageTextView.Text));

        B(this.OneWayBind(
            ViewModel, 
            viewModel => viewModel!.BatteryMessage,
            view => view.BatteryTextView.Text));

        B(this.OneWayBind(
            ViewModel,
            viewModel => viewModel!.IsDetailsVisible,
            view => view.DetailsButton.Visibility));

        // Each button click runs its view-model command.
        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.RecollectCommand,
            view => view.RecollectButton));

        B(this.BindCommand(
            ViewModel,
            viewModel => viewModel!.DetailsCommand,
            view => view.DetailsButton));



        // WhenAnyValue emits the current SelectedRange on subscribe and again on each change, and
        // each value is applied as the spinner position. The index refers to a position in
        // RangeChoices.
        B(this.ViewModel!.WhenAnyValue(x => x.SelectedRange)
        .Subscribe(_ =>
            {
                DateRangeSpinner.SetSelection(this.ViewModel.SelectedRange);
            }));

        // Writes the user's pick back as a zero-based position. For example, choosing the second
        // of three ranges sets SelectedRange to 1.
        DateRangeSpinner.ItemSelected += (sender, e) =>
        {
            ViewModel.SelectedRange = e.Position;
        };

        // The adapter gets a copy of RangeChoices taken here, so later changes to that collection
        // do not reach the spinner. Positions in this copy are the indexes SelectedRange uses.
        ArrayAdapter<string> arrayAdapter = new(Context!, Android.Resource.Layout.SimpleSpinnerItem, Android.Resource.Id.Text1, ViewModel!.RangeChoices.ToArray());
        // The open drop-down list uses the platform's drop-down row layout, while the closed
        // spinner uses the simple item layout given above.
        arrayAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
        DateRangeSpinner.Adapter = arrayAdapter;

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
    /// Exported as backPressed. The base result is returned unchanged to the Java caller.
    /// </summary>
    [Export("backPressed")]
    public override bool BackPressed()
        => base.BackPressed();

}
