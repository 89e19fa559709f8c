/*
 * Renders one shift row: time, location and cost-code text, an alternating background, and
 * optional clock-in and details buttons. Update copies the shift's location, address, coordinates
 * and cost-code fields into properties of this view. The click handlers build their callback
 * arguments from those properties when the button is pressed, so they report whatever the latest
 * Update stored. A click whose callback is unset does nothing.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Fabric.Services;
using Fabric.Utils;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using Fabric.ViewModels;
using Mobile.AndroidOS.Utils;

namespace Mobile.AndroidOS.Views
{
    [global::Android.Runtime.Register("mobile.androidos.views.ScheduleShiftView")]
    public class ScheduleShiftView : ViewHost
    {
        public TextView Location { get; }
        public TextView Time { get; }
        public LinearLayout Background { get; }
        public TextView CostCode { get; }
        public AppCompatButton ClockInButton { get; }
        public AppCompatButton ShiftDetailsButton { get; }
        public override View View { get; }
        /// <summary>
        /// The address and coordinate properties are used only to build ShiftDetailsParameters when
        /// the details button is pressed.
        /// </summary>
        public string LocationAddressLine1 { get; set; }
        public string LocationAddressLine2 { get; set; }
        public string LocationCity { get; set; }
        public string LocationState { get; set; }
        public string LocationZipCode { get; set; }
        public double? LocationLatitude { get; set; }
        public double? LocationLongitude { get; set; }
        /// <summary>
        /// LocationId and CostCodeId travel only through the clock-in callback, and the details
        /// callback does not receive them.
        /// </summary>
        public Guid LocationId { get; set; }
        public string LocationName { get; set; }
        public Guid CostCodeId { get; set; }
        public string CostCodeName { get; set; }

        public IClockInCallback ClockInCallback;
        public IShiftDetailsCallback ShiftDetailsCallback;

        public ScheduleShiftView(Context context, ViewGroup parent) : base(context, parent)
        {
            View = LayoutInflater.From(context).Inflate(Resource.Layout.SchedulesShift, Parent, false);

            Background = View.FindViewById<LinearLayout>(Resource.Id.ScheduleShiftViewBackgroundLinearLayout);
            Time = View.FindViewById<TextView>(Resource.Id.ScheduleShiftViewTimeTextView);
            Location = View.FindViewById<TextView>(Resource.Id.ScheduleShiftViewLocationTextView);
            CostCode = View.FindViewById<TextView>(Resource.Id.CostCodeTextView);
            ClockInButton = View.FindViewById<AppCompatButton>(Resource.Id.ClockInButton);
            ShiftDetailsButton = View.FindViewById<AppCompatButton>(Resource.Id.ShiftDetailsButton);
            // The background tint is a color state list, so the clock-in button's fill follows its
            // pressed and enabled state.
            ViewCompat.SetBackgroundTintList(ClockInButton, ContextCompat.GetColorStateList(Context, Resource.Color.button));
        }

        /// <summary>
        /// position comes from ScheduleDayView starting at 1 and decides the background color.
        /// Values are copied into properties, so the click handlers do not keep a reference to the
        /// model.
        /// </summary>
        public void Update(ScheduleDaySubItemModel shiftRecord, int position)
        {
            CostCodeName = shiftRecord.CostCodeName;
            CostCodeId = shiftRecord.CostCodeId;
            LocationName = shiftRecord.LocationName;
            LocationId = shiftRecord.LocationId;

            LocationAddressLine1 = shiftRecord.LocationAddressLine1;
            LocationAddressLine2 = shiftRecord.LocationAddressLine2;
            LocationCity = shiftRecord.LocationCity;
            LocationState = shiftRecord.LocationState;
            LocationZipCode = shiftRecord.LocationZipCode;

            LocationLatitude = shiftRecord.LocationLatitude;
            LocationLongitude = shiftRecord.LocationLongitude;

            // Even positions get the first color and odd positions the second. With 1-based
            // positions, shifts 1, 2, 3 get second, first, second.
            Background.SetBackgroundColor(position % 2 == 0 ? "#FDF7E1".ToColor() : "#F0F7FB".ToColor());
            Time.Text = shiftRecord.DateTimeText;
            Location.Text = shiftRecord.LocationText;
            CostCode.Text = shiftRecord.CostCodeText;
            ClockInButton.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.buttonTextColorSelector));

            // Visibility, label and handler for both buttons come from the model, so a shift can
            // show either button, both or neither.
            ClockInButton.Visibility = shiftRecord.ShowClockInButton ? ViewStates.Visible : ViewStates.Gone;
            ClockInButton.Text = shiftRecord.ClockInButtonText;
            ClockInButton.Click += ClockInButton_Click;

            ShiftDetailsButton.Visibility = shiftRecord.ShowDetailsButton ? ViewStates.Visible : ViewStates.Gone;
            ShiftDetailsButton.Click += ShiftDetailsButton_Click;
            ShiftDetailsButton.Text = shiftRecord.DetailsButtonText;
        }

        private void ClockInButton_Click(object sender, EventArgs e)
        {
            // The null-conditional call leaves the click with no effect when no clock-in callback
            // was assigned.
            ClockInCallback?.OnClockInPressed(LocationName, LocationId, CostCodeName, CostCodeId);
        }

        private void ShiftDetailsButton_Click(object sender, EventArgs e)
        {
            // Sends only location name, address and coordinates. The location and cost-code ids go
            // out only with clock-in.
            ShiftDetailsCallback?.OnShiftDetailsPressed(new ShiftDetailsParameters
            {
                LocationName = LocationName,
                AddressLine1 = LocationAddressLine1,
                AddressLine2 = LocationAddressLine2,
                LocationCity = LocationCity,
                LocationState = LocationState,
                LocationZipCode = LocationZipCode,
                LocationLatitude = LocationLatitude,
                LocationLongitude = LocationLongitude
            });
        }
    }
}
