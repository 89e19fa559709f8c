/*
 * Shows a shift's location name, address lines, a directions button and notices for a missing or
 * partial address. CreateView inflates the layout, caches every view and applies an initial
 * visibility pass straight from the view model. Bind then keeps texts and visibilities in step
 * with later view-model changes and ties the directions button to its command. Because CreateView
 * already reads ViewModel, the view model has to be assigned before the view is created.
 */
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Mobile.AndroidOS.ValueConverters;
using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Mobile.AndroidOS.Views;

public class ShiftDetailsFragment : BaseFragment<ShiftDetailsViewModel>
{
    public TextView LocationNameTextView { get; private set; }
    public TextView LocationAddressLineTextView { get; private set; }
    public TextView LocationAddressCityStateZipCodeTextView { get; private set; }
    public TextView LocationsDirectionButton { get; private set; }
    public TextView NoAddressTextView { get; private set; }
    public LinearLayout AddressContainer { get; private set; }
    public TextView PartialAddressWarningTextView { get; private set; }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        // attachToRoot is false because the fragment's view is returned to the framework instead
        // of being added to container here.
        var view = inflater.Inflate(Resource.Layout.shift_details_fragment, container, false);

        this.LocationNameTextView = view.FindViewById<TextView>(Resource.Id.locationNameTextView);
        this.LocationAddressLineTextView = view.FindViewById<TextView>(Resource.Id.locationAddressLineTextView);
        this.LocationAddressCityStateZipCodeTextView = view.FindViewById<TextView>(Resource.Id.locationAddressCityStateZipCodeTextView);
        this.LocationsDirectionButton = view.FindViewById<TextView>(Resource.Id.locationsDirectionButton);
        this.NoAddressTextView = view.FindViewById<TextView>(Resource.Id.noShiftAddressTextView);
        this.AddressContainer = view.FindViewById<LinearLayout>(Resource.Id.addressContainer);
        this.PartialAddressWarningTextView = view.FindViewById<TextView>(Resource.Id.partialAddressWarningTextView);

        // This runs only after every FindViewById above, since it touches AddressContainer,
        // NoAddressTextView and PartialAddressWarningTextView.
        this.SetControlsVisibility();

        return view;
    }

    private void SetControlsVisibility()
    {
        // With an empty address, the whole address block is hidden and the no-address label is
        // shown in its place.
        if (this.ViewModel.IsAnEmptyLocationAddress)
        {
            this.AddressContainer.Visibility = ViewStates.Gone;
            this.NoAddressTextView.Visibility = ViewStates.Visible;
            this.NoAddressTextView.Text = this.ViewModel.NoAddressAvailableLabelText;
        }
        else
        {
            // With a non-empty address, only the partial-address warning is touched, and only when
            // ShowPartialAddressWarning is true. Every other view keeps the state set in the
            // layout.
            if (this.ViewModel.ShowPartialAddressWarning)
            {
                this.PartialAddressWarningTextView.Visibility = ViewStates.Visible;
                this.PartialAddressWarningTextView.Text = this.ViewModel.PartialAddressWarningMessage;
            }
        }
    }

    protected override void Bind()
    {
        base.Bind();

        // Each OneWayBind pushes the view-model property into the view now and again on every
        // change, and its subscription is handed to B.
        this.B(this.OneWayBind(
            this.ViewModel, vm => vm.LocationName,
            v => v.LocationNameTextView.Text
        ));

        this.B(this.OneWayBind(
            this.ViewModel, vm => vm.Address,
            v => v.LocationAddressLineTextView.Text
        ));

        this.B(this.OneWayBind(
            this.ViewModel, vm => vm.CityStateZip,
            v => v.LocationAddressCityStateZipCodeTextView.Text
        ));

        this.B(this.OneWayBind(
            this.ViewModel, vm => vm.GetDirectionsButtonText,
            v => v.LocationsDirectionButton.Text
        ));

        // The directions button's clicks execute GetDirectionsCommand.
        this.B(this.BindCommand(
            this.ViewModel,
            vm => vm.GetDirectionsCommand,
            v => v.LocationsDirectionButton
        ));

        // BoolToViewStatesConverter turns the bool into the trueState or falseState named here.
        // Because these bindings run after CreateView, they set visibility from this point on.
        this.B(this.OneWayBind(
            this.ViewModel,
            vm => vm.IsAnEmptyLocationAddress,
            v => v.AddressContainer.Visibility,
            new BoolToViewStatesConverter(trueState: ViewStates.Visible, falseState: ViewStates.Gone)
        ));

        this.B(this.OneWayBind(
            this.ViewModel,
            vm => vm.IsAnEmptyLocationAddress,
            v => v.NoAddressTextView.Visibility,
            new BoolToViewStatesConverter(trueState: ViewStates.Gone, falseState: ViewStates.Visible)
        ));

        this.B(this.OneWayBind(
            this.ViewModel, vm => vm.NoAddressAvailableLabelText,
            v => v.NoAddressTextView.Text
        ));

        this.B(this.OneWayBind(
            this.ViewModel,
            vm => vm.ShowPartialAddressWarning,
            v => v.PartialAddressWarningTextView.Visibility,
            new BoolToViewStatesConverter(trueState: ViewStates.Gone, falseState: ViewStates.Visible)
        ));

        // The warning text follows PartialAddressWarningMessage separately from the warning's
        // visibility.
        this.B(this.OneWayBind(
            this.ViewModel, vm => vm.PartialAddressWarningMessage,
            v => v.PartialAddressWarningTextView.Text
        ));
    }
}
