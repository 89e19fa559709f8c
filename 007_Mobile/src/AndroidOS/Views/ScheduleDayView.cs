/*
 * Renders one schedule day as a header row with a day label, a shift count and an arrow, above a
 * collapsible list of shift rows built from the day's shifts. Update keeps the model, rebuilds the
 * shift rows and then sets visibility and arrow rotation from the model. Tapping the row toggles
 * the model's IsExpanded flag, animates the arrow and shows or hides the rows and their dividers.
 * The expanded state lives on the model, so a new view given the same model opens in the same
 * state. Both callbacks must be set before Update, because they are copied into each shift row as
 * it is created.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.Text;
using Fabric.Base;
using Fabric.Services;
using Fabric.Utils;
using Fabric.ViewModels;
using Mobile.AndroidOS.Utils;
using Mobile.Shared.Utils;
using static Fabric.Services.AnalyticsService;

namespace Mobile.AndroidOS.Views
{
    [global::Android.Runtime.Register("mobile.androidos.views.ScheduleDayView")]
    public class ScheduleDayView : ViewHost
    {
        public override View View { get; }

        public TextView LeftTextView { get; }

        public TextView ShiftCountTextView { get; }

        public LinearLayout RecordsView { get; }

        public ImageView CollapseImage { get; }

        public FrameLayout TopDivider { get; }

        public FrameLayout BottomDivider { get; }

        /// <summary>
        /// Copied into each ScheduleShiftView when UpdateShiftsForDay builds it, so setting it
        /// after Update does not reach rows that already exist.
        /// </summary>
        public IClockInCallback ClockInCallback;

        public IShiftDetailsCallback ShiftDetailsCallback;

        /// <summary>
        /// Set by Update. The click handler reads it, so Update has to run before the view can be
        /// tapped.
        /// </summary>
        private ScheduleDayModel _item;

        public ScheduleDayView(Context context, ViewGroup parent) : base(context, parent)
        {
            View = LayoutInflater.From(context).Inflate(Resource.Layout.SchedulesDay, parent, false);
            View.Click += View_Click;
            LeftTextView = View.FindViewById<TextView>(Resource.Id.RecordLeftTextView);
            ShiftCountTextView = View.FindViewById<TextView>(Resource.Id.ShiftCountTextView);
            RecordsView = View.FindViewById<LinearLayout>(Resource.Id.RecordsView);
            CollapseImage = View.FindViewById<ImageView>(Resource.Id.CollapseImage);
            TopDivider = View.FindViewById<FrameLayout>(Resource.Id.ScheduleDayViewTopDividerFrameLayout);
            BottomDivider = View.FindViewById<FrameLayout>(Resource.Id.ScheduleDayViewBottomDividerFrameLayout);

            // Wrap and Mutate give this arrow its own drawable state, so the tint does not spread
            // to other users of the same drawable resource.
            var wrappedDrawable = DrawableCompat.Wrap(CollapseImage.Drawable);
            var mutatedArrow = wrappedDrawable.Mutate();
            DrawableCompat.SetTint(mutatedArrow, ContextCompat.GetColor(Context, Resource.Color.primaryText));
        }

        public void Update(ScheduleDayModel item)
        {
            _item = item;
            UpdateShiftsForDay(item);
            UpdateRecordsVisibility(item);

            // Only shows the arrow if this date has many shifts!
            CollapseImage.Visibility = item.IsExpandVisible ? ViewStates.Visible : ViewStates.Gone;
            // Sets the angle without animation. An expanded day shows the arrow turned 180 degrees
            // and a collapsed day shows it at 0.
            CollapseImage.Rotation = item.IsExpanded ? 180 : 0;

            LeftTextView.Text = item.DayHeaderTextLeft;
            ShiftCountTextView.Text = item.ShiftCountString();
        }

        private void View_Click(object sender, EventArgs e)
        {
            // Days without the expand arrow ignore taps entirely, so their records keep whatever
            // visibility Update gave them.
            if (_item.IsExpandVisible)
            {
                // Clears the rotation set in Update, so both rotate animations start from an
                // unturned arrow.
                CollapseImage.Rotation = 0;
                if (!_item.IsExpanded)
                {
                    // Analytics are recorded only when a day is expanded, not when it is
                    // collapsed.
                    Ioc.Container.GetService<IAnalyticsService>().Tap(Feature.Schedules, Property.Shifts);

                    _item.IsExpanded = true;

                    AnimationUtility.AnimateRotateRight(CollapseImage, 180, CollapseImage.Width,
                        CollapseImage.Height);
                }
                else
                {
                    _item.IsExpanded = false;

                    AnimationUtility.AnimateRotateLeft(CollapseImage, 180, CollapseImage.Width,
                        CollapseImage.Height);
                }

                // Applies the toggled flag to the records list and both dividers.
                UpdateRecordsVisibility(_item);
            }
        }

        private void UpdateRecordsVisibility(ScheduleDayModel day)
        {
            RecordsView.Visibility = day.IsExpanded ? ViewStates.Visible : ViewStates.Gone;
            TopDivider.Visibility = day.IsExpanded ? ViewStates.Visible : ViewStates.Gone;
            BottomDivider.Visibility = day.IsExpanded ? ViewStates.Visible : ViewStates.Gone;
        }

        private void UpdateShiftsForDay(ScheduleDayModel day)
        {
            // Clears the rows from any earlier Update, so rebinding does not append duplicate
            // shifts.
            RecordsView.RemoveAllViews();
            // Positions are 1-based, so the first shift gets the odd-position background in
            // ScheduleShiftView, the second gets the even one, and so on.
            var position = 1;
            foreach (var shiftRecord in day.Shifts)
            {
                // Each row is inflated against this view's Parent rather than RecordsView, and
                // then added to RecordsView.
                var view = new ScheduleShiftView(Context, Parent)
                {
                    ClockInCallback = ClockInCallback,
                    ShiftDetailsCallback = ShiftDetailsCallback
                };
                RecordsView.AddView(view.View);
                view.Update(shiftRecord, position);
                position++;
            }
        }
    }
}
