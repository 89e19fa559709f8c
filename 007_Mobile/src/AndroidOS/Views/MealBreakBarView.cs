/*
 * Builds a bar for one time-card day that shows a missed-meal-break notice on the left and an
 * add-time control on the right. Update copies a TimeCardItemDay's flags and texts into the views
 * and remembers its employee id and work date. A tap on either the add-time image or the add-time
 * text raises AddTapped with those remembered values, so Update needs to run before any tap.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using System;
using System.Linq;
using Fabric.Services;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.MealBreakBarView")]
public class MealBreakBarView : ViewHost
{
    public event EventHandler<EventArgs> AddTapped;

    public LinearLayout LeftSideLayout { get; }
    public TextView MissedBreakTextView { get; }
    public LinearLayout RightSideLayout { get; }
    public ImageView AddTimeImageView { get; }
    public TextView AddTimeTextView { get; }

    public override View View { get; }

    /// <summary>
    /// Only Update sets these fields, and AddTimeText_Click reads them at tap time. A tap before
    /// any Update sends Guid.Empty and DateTime.MinValue.
    /// </summary>
    public Guid EmployeeId;
    public DateTime WorkDate;

    public MealBreakBarView(Context context, ViewGroup parent, AnalyticsService.Feature analyticsFeature) : base(context, parent)
    {
        // The layout is inflated with attachToRoot false, so parent supplies only layout
        // parameters, and the caller adds View to the hierarchy itself.
        this.View = LayoutInflater.From(context).Inflate(Resource.Layout.meal_break_bar, parent, false);

        LeftSideLayout = View.FindViewById<LinearLayout>(Resource.Id.leftLayout);
        MissedBreakTextView = View.FindViewById<TextView>(Resource.Id.noMealBreakMissedTextView);
        RightSideLayout = View.FindViewById<LinearLayout>(Resource.Id.rightLayout);
        AddTimeImageView = View.FindViewById<ImageView>(Resource.Id.addTimeImageView);
        AddTimeTextView = View.FindViewById<TextView>(Resource.Id.addTimeTextView);
        // The image and the text share one handler, so tapping either one raises AddTapped once.
        AddTimeImageView.Click += AddTimeText_Click;
        AddTimeTextView.Click += AddTimeText_Click;
    }

    public void Update(TimeCardItemDay model)
    {
        this.LeftSideLayout.Visibility = model.HasMealBreakMissedProblem ? ViewStates.Visible : ViewStates.Gone;
        MissedBreakTextView.Text = model.MealBreakMissedText;
        // The add-time side is shown only when at least one record can be edited; an empty Records
        // list hides it.
        this.RightSideLayout.Visibility = model.Records.Any(x => x.CanEdit) ? ViewStates.Visible : ViewStates.Gone;
        AddTimeTextView.Text = model.AddMealBreakText;

        EmployeeId = model.EmployeeId;
        WorkDate = model.WorkDate;
    }

    private void AddTimeText_Click(object sender, EventArgs e)
    {
        // The args are a TimeCardAddTimeEventArgs even though the event is declared with
        // EventArgs, so subscribers cast to read the id and date. With no subscribers, nothing
        // happens.
        AddTapped?.Invoke(this, new TimeCardAddTimeEventArgs { EmployeeId = EmployeeId, WorkDate = WorkDate });
    }
}
