/*
 * Builds one employee row for the clock status lists. The constructor inflates the row layout and
 * keeps its widgets, and Update fills them from a ClockForStatusItem. The row shows the name, the
 * start time with either Today or the calendar date, the elapsed time, and the location with its
 * cost code except during a meal break. A checkbox click flips a local flag and raises
 * OnCheckTapped with the item's employee id and that flag. Update must run before any click,
 * because the handler reads the stored item.
 */
using ReactiveUI;
using System;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Runtime;
using Fabric.ViewModels;
using Android.App;
using Mobile.AndroidOS.ValueConverters;

namespace Mobile.AndroidOS.Views
{
    [Register("mobile.androidos.views.ClockForStatusItemView")]
    public class ClockForStatusItemView : ViewHost
    {
        /// <summary>
        /// Flipped on every checkbox click and reported as IsChecked. Because it starts as true,
        /// the first click reports false.
        /// </summary>
        private bool _isTapped = true;
        private ClockForStatusItem _item;

        public override View View { get; }

        public event EventHandler<ClockForStatusDayCheckTappedEventArgs> OnCheckTapped;

        public TextView EmployeeNameLabel { get; private set; }
        public TextView DurationLabel { get; private set; }
        public TextView LocationCostCodeLabel { get; private set; }
        public CheckBox CheckboxEmployee { get; private set; }
        public ImageView MealBreakNotAvailableIcon { get; private set; }
        public LinearLayout RootView { get; private set; }


        public ClockForStatusItemView(Context context, ViewGroup parent) : base(context, parent)
        {
            View = LayoutInflater.From(context).Inflate(Resource.Layout.clock_for_status_item, parent, false);

            EmployeeNameLabel = View.FindViewById<TextView>(Resource.Id.EmployeeNameLabel);
            DurationLabel = View.FindViewById<TextView>(Resource.Id.DurationLabel);
            LocationCostCodeLabel = View.FindViewById<TextView>(Resource.Id.LocationCostCode);
            CheckboxEmployee = View.FindViewById<CheckBox>(Resource.Id.Checkbox);
            MealBreakNotAvailableIcon = View.FindViewById<ImageView>(Resource.Id.MealBreakNotAvailableIcon);
            RootView = View.FindViewById<LinearLayout>(Resource.Id.ClockForStatusItemView);
        }

        /// <summary>
        /// Reads _item, so it relies on Update having stored an item first.
        /// </summary>
        private void ClockForStatusItemView_Click(object sender, EventArgs e)
        {
            _isTapped = !_isTapped;
            OnCheckTapped?.Invoke(this, new ClockForStatusDayCheckTappedEventArgs
            {
                EmployeeId = _item.EmployeeGuid,
                IsChecked = _isTapped
            });
        }

        public void Update(ClockForStatusItem item)
        {
            _item = item;
            EmployeeNameLabel.Text = item.EmployeeName;


            var formattedDate = string.Empty;
            // Only calendar dates are compared, so any start earlier today shows Today. Other days
            // show the abbreviated month, a comma, a two-digit day and a four-digit year in the
            // current culture.
            if (item.StartDateTime.Date == DateTime.Today)
            {
                formattedDate = " Today";
            }
            else
                formattedDate = item.StartDateTime.ToString("MMM, dd yyyy");


            // Elapsed time since the start, written as hours and minutes. For example, 2 hours 5
            // minutes becomes "2h 5m".
            var duration = (DateTime.Now - item.StartDateTime);
            var durationFormatted = duration.ToString(@"%h'h '%m'm'");

            DurationLabel.Text = $"{item.StartDateTime.ToShortTimeString()} {formattedDate}" + " | " + $"{durationFormatted}";

            // The location and cost code line is hidden for rows that are on meal break.
            this.LocationCostCodeLabel.Visibility = (item.IsOnMealBreak) ? ViewStates.Gone : ViewStates.Visible;
            LocationCostCodeLabel.Text = item.LocationName + " | " + item.CostCodeName;

            // The icon is shown only when the employee has no meal break policy.
            this.MealBreakNotAvailableIcon.Visibility = (item.EmployeeHasMealBreakPolicy) ? ViewStates.Gone : ViewStates.Visible;
            // The click handler is attached in Update, after _item has been set at the top of this
            // method.
            CheckboxEmployee.Click += ClockForStatusItemView_Click;
            CheckboxEmployee.Checked = item.IsCheckOn;
        }
    }
}
