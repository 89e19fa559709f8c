/*
 * Renders one employee's schedule card: the name, a stacked list of day views built from the
 * model's days, an empty-state layout when there are no days, and a last-updated label. Each
 * Update clears and rebuilds all the day views, and passes the clock-in and shift-details
 * callbacks down to each one.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Fabric.ViewModels.Schedule;

namespace Mobile.AndroidOS.Views
{
    [global::Android.Runtime.Register("mobile.androidos.views.ScheduleEmployeeView")]
    public class ScheduleEmployeeView : ViewHost
    {
        public override View View { get; }
        public TextView EmployeeNameText { get; }
        public ImageView EmployeeImageView { get; }
        public LinearLayout DaysView { get; }
        public RelativeLayout EmptyLayout { get; }
        public TextView NoScheduleLabel { get; }
        public TextView LastUpdatedLabel { get; }

        /// <summary>
        /// Must be set before Update, since it is copied into each ScheduleDayView as that view is
        /// created.
        /// </summary>
        public IClockInCallback ClockInCallback;
        public IShiftDetailsCallback ShiftDetailsCallback;

        public ScheduleEmployeeView(Context context, ViewGroup parent) : base(context, parent)
        {
            View = LayoutInflater.From(context).Inflate(Resource.Layout.SchedulesEmployee, parent, false);
            EmployeeNameText = View.FindViewById<TextView>(Resource.Id.EmployeeNameText);
            EmployeeImageView = View.FindViewById<ImageView>(Resource.Id.ScheduleAvatarImageView);
            DaysView = View.FindViewById<LinearLayout>(Resource.Id.DaysView);
            EmptyLayout = View.FindViewById<RelativeLayout>(Resource.Id.ScheduleEmptyLayout);
            NoScheduleLabel = View.FindViewById<TextView>(Resource.Id.NoScheduleTextView);
            LastUpdatedLabel = View.FindViewById<TextView>(Resource.Id.LastUpdatedTextView);
        }

        public void Update(ScheduleEmployeeModel item)
        {
            NoScheduleLabel.Text = item.NoScheduleText;
            EmployeeNameText.Text = item.EmployeeName;

            // Clearing first keeps the days of a recycled card from piling up when it is rebound
            // to another employee.
            DaysView.RemoveAllViews();

            foreach (var day in item.ScheduleDays)
            {
                // DaysView is passed as the parent, so the day layout is inflated with DaysView's
                // layout parameters, but it is attached only by the AddView below.
                var view = new ScheduleDayView(Context, DaysView)
                {
                    ClockInCallback = ClockInCallback,
                    ShiftDetailsCallback = ShiftDetailsCallback
                };
                DaysView.AddView(view.View);
                view.Update(day);
            }

            // The empty-state layout appears only when the model has zero days, which is exactly
            // when the loop above added no day views.
            EmptyLayout.Visibility = item.ScheduleDays.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            LastUpdatedLabel.Text = item.LastUpdatedText;
        }
    }
}
