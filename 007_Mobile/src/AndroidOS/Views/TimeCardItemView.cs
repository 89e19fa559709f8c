/*
 * Builds the Android views for one time card in a list and for each day inside it.
 * TimeCardItemView inflates the card, writes the item's hour totals and labels, then creates one
 * TimeCardRecordDayView per TimeCardItemDay in DaysView. Each day view builds a header plus a
 * collapsible list of record rows, with an optional meal break bar above them. Taps on a row's
 * edit or delete buttons, and on the meal break bar, raise day-view events that the card forwards
 * to ItemCallBack. Expansion flags are written back onto the day and record objects. Update reads
 * the day's IsExpanded and each record's IsCommentExpanded again when it rebuilds.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Fabric.Base;
using Fabric.ViewModels;
using Fabric.Services;
using Mobile.AndroidOS.Views;
using System;
using System.Linq;

namespace Mobile.AndroidOS.Views
{
    /// <summary>
    /// Exposes the managed class to the Android runtime under this Java name.
    /// </summary>
    [Register("mobile.androidos.views.TimeCardItemView")]
    public class TimeCardItemView : ViewHost
    {
        /// <summary>
        /// Root of the inflated time_card_view_item layout, which the caller adds to its list. Each
        /// property below is a child of this root, looked up once in the constructor.
        /// </summary>
        public override View View { get; }
        public CardView CardView { get; }
        public TextView RegHoursTextView { get; }
        public TextView Ot1HoursTextView { get; }
        public TextView Ot2HoursTextView { get; }
        public TextView BreakHoursTextView { get; }
        public TextView TotalHoursTextView { get; }
        public TextView RegHoursLabelTextView { get; }
        public TextView Ot1HoursLabelTextView { get; }
        public TextView Ot2HoursLabelTextView { get; }
        public TextView BreakHoursLabelTextView { get; }
        public TextView TotalHoursLabelTextView { get; }
        public LinearLayout DaysView { get; }
        public LinearLayout BreakView { get; }
        public TextView EmployeeNameText { get; }
        public ImageView EmployeeImageView { get; }
        public TextView LastUpdatedText { get; }
        public TextView AddTimeText { get; }
        public ImageView AddTimeButton { get; }
        public TextView ApprovalStatusText { get; }
        /// <summary>
        /// Receives add-time, edit, delete and meal break taps. Every use is null-conditional, so
        /// taps are silently dropped while no callback is assigned.
        /// </summary>
        public ITimeCardItemViewCallback ItemCallBack { get; set; }

        public TimeCardItemView(Context context, ViewGroup parent) : base(context, parent)
        {
            // Inflates with attachToRoot false so the parent's layout parameters are applied while
            // the caller still decides when and where the view is added.
            View = LayoutInflater.From(context).Inflate(Resource.Layout.time_card_view_item, parent, false);
            CardView = View.FindViewById<CardView>(Resource.Id.card_view);

            RegHoursTextView = View.FindViewById<TextView>(Resource.Id.regHoursTextView);
            Ot1HoursTextView = View.FindViewById<TextView>(Resource.Id.ot1HoursTextView);
            Ot2HoursTextView = View.FindViewById<TextView>(Resource.Id.ot2HoursTextView);
            BreakHoursTextView = View.FindViewById<TextView>(Resource.Id.breakHoursTextView);
            TotalHoursTextView = View.FindViewById<TextView>(Resource.Id.totalHoursTextView);
            RegHoursLabelTextView = View.FindViewById<TextView>(Resource.Id.regHoursLabelTextView);
            Ot1HoursLabelTextView = View.FindViewById<TextView>(Resource.Id.ot1HoursLabelTextView);
            Ot2HoursLabelTextView = View.FindViewById<TextView>(Resource.Id.ot2HoursLabelTextView);
            BreakHoursLabelTextView = View.FindViewById<TextView>(Resource.Id.breakHoursLabelTextView);
            TotalHoursLabelTextView = View.FindViewById<TextView>(Resource.Id.totalHoursLabelTextView);

            DaysView = View.FindViewById<LinearLayout>(Resource.Id.daysView);
            BreakView = View.FindViewById<LinearLayout>(Resource.Id.breakView);
            EmployeeNameText = View.FindViewById<TextView>(Resource.Id.employeeNameText);
            EmployeeImageView = View.FindViewById<ImageView>(Resource.Id.employeeImageView);
            LastUpdatedText = View.FindViewById<TextView>(Resource.Id.lastUpdatedText);
            AddTimeText = View.FindViewById<TextView>(Resource.Id.addTimeText);
            AddTimeButton = View.FindViewById<ImageView>(Resource.Id.addTimeButton);
            ApprovalStatusText = View.FindViewById<TextView>(Resource.Id.approvalStatusText);

            // The plus image and its text share one handler, so tapping either one raises the same
            // callback.
            AddTimeButton.Click += AddTime_Click;
            AddTimeText.Click += AddTime_Click;

            // GetDimensionPixelSize converts the dimension resource into whole pixels for the
            // card's corner radius.
            CardView.Radius = context.Resources.GetDimensionPixelSize(Resource.Dimension.card_radius);
        }

        private void AddTime_Click(object sender, EventArgs args)
        {
            // Passes the card's root view rather than the item, so the receiver has to identify
            // the card from the view it gets.
            ItemCallBack?.OnAddTimePressed(View);
        }

        /// <summary>
        /// Copies one TimeCardItem into the card and rebuilds all its day rows. The card can be
        /// reused for another item, since every text and visibility is reassigned and DaysView is
        /// emptied first. analyticsFeature is handed to each day view for its tap logging.
        /// </summary>
        public void Update(TimeCardItem item, AnalyticsService.Feature analyticsFeature)
        {
            TextViewTimeCardHours.SetHours(RegHoursTextView, item.RegularHours);
            TextViewTimeCardHours.SetHours(Ot1HoursTextView, item.Overtime1Hours);
            TextViewTimeCardHours.SetHours(Ot2HoursTextView, item.Overtime2Hours);
            TextViewTimeCardHours.SetHours(BreakHoursTextView, item.BreakHours);
            TextViewTimeCardHours.SetHours(TotalHoursTextView, item.TotalHours);

            RegHoursLabelTextView.Text = item.RegularHoursLabel;
            Ot1HoursLabelTextView.Text = item.Overtime1HoursLabel;
            Ot2HoursLabelTextView.Text = item.Overtime2HoursLabel;
            TotalHoursLabelTextView.Text = item.TotalHoursLabel;
            BreakHoursLabelTextView.Text = item.BreakHoursLabel;
            TextViewTimeCardHours.SetHours(BreakHoursTextView, item.BreakHours);

            EmployeeNameText.Text = item.EmployeeName;
            LastUpdatedText.Text = item.LastUpdated;
            AddTimeText.Text = item.AddTimeLabel;
            // The chained assignment gives the image and the text the same state. Gone rather than
            // Invisible also frees their space in the layout.
            AddTimeText.Visibility = AddTimeButton.Visibility = item.ShowAddTimeButton ? ViewStates.Visible : ViewStates.Gone;

            ApprovalStatusText.Text = item.ApprovedLabel;
            // Gone, rather than an empty text, removes the status line from the layout when the
            // item says not to show it.
            ApprovalStatusText.Visibility = item.ShowApprovedLabel ? ViewStates.Visible : ViewStates.Gone;

            // Without this, day rows from an earlier Update or from a recycled item would pile up
            // under the new ones.
            DaysView.RemoveAllViews();

            foreach (TimeCardItemDay itemDay in item.Days)
            {
                // A fresh day view is created per day on every Update. Its three events are routed
                // to the card's handlers, which pass the event args on to ItemCallBack unchanged.
                TimeCardRecordDayView timeCardRecordDayView = new TimeCardRecordDayView(Context, DaysView, analyticsFeature);
                timeCardRecordDayView.DeleteTapped += DayView_DeleteTapped;
                timeCardRecordDayView.EditTapped += DayView_EditTapped;
                timeCardRecordDayView.AddMealBreakTapped += DayView_AddMealBreakTapped;
                // The view is added to DaysView before it is filled. Update only sets child
                // content, so the order does not change what is shown.
                DaysView.AddView(timeCardRecordDayView.View);
                timeCardRecordDayView.Update(itemDay);
            }
        }

        /// <summary>
        /// The args here are the TimeCardAddTimeEventArgs built by the day view, holding the day's
        /// employee id and work date. The sender is dropped.
        /// </summary>
        private void DayView_AddMealBreakTapped(object sender, EventArgs e)
        {
            ItemCallBack?.OnAddMealBreakPressed(e);
        }

        private void DayView_EditTapped(object sender, EventArgs e)
        {
            // The args are the TimeRecordEventArgs built in ConfigureRecordView for the tapped
            // record.
            ItemCallBack?.OnEditTimePressed(e);
        }

        private void DayView_DeleteTapped(object sender, EventArgs e)
        {
            // The args are the TimeRecordEventArgs for the tapped record, including the stop punch
            // id adjusted for virtual punches.
            ItemCallBack?.OnDeleteTimePressed(e);
        }
    }

    /// <summary>
    /// Shows one day of a time card: a header with the day text, total hours, a problems icon and
    /// an expand arrow, above a list of record rows that can be hidden or shown.
    /// </summary>
    [Register("mobile.androidos.views.TimeCardRecordDayView")]
    public class TimeCardRecordDayView : ViewHost
    {
        public override View View { get; }

        public TextView LeftTextView { get; }
        public TextView RightHoursTextView { get; }
        public RelativeLayout HeaderView { get; }
        public LinearLayout RecordsView { get; }
        public ImageView CollapseImage { get; }
        public ImageView ProblemsIcon { get; }

        /// <summary>
        /// Set by Update and read by the header click handler. Update must run before the header
        /// can be tapped, or View_Click dereferences null.
        /// </summary>
        private TimeCardItemDay _item;

        public event EventHandler<EventArgs> DeleteTapped;

        public event EventHandler<EventArgs> EditTapped;

        public event EventHandler<EventArgs> AddMealBreakTapped;

        /// <summary>
        /// Tags analytics taps from this day and its rows. It is also passed on to the meal break
        /// bar.
        /// </summary>
        private readonly AnalyticsService.Feature _analyticsFeature;

        public TimeCardRecordDayView(Context context, ViewGroup parent, AnalyticsService.Feature analyticsFeature) : base(context, parent)
        {
            _analyticsFeature = analyticsFeature;
            View = LayoutInflater.From(context).Inflate(Resource.Layout.time_card_record_day_view_item, parent, false);

            LeftTextView = View.FindViewById<TextView>(Resource.Id.leftTextView);
            RightHoursTextView = View.FindViewById<TextView>(Resource.Id.rightHoursTextView);
            HeaderView = View.FindViewById<RelativeLayout>(Resource.Id.header_view);
            RecordsView = View.FindViewById<LinearLayout>(Resource.Id.linearLayout_records);
            CollapseImage = View.FindViewById<ImageView>(Resource.Id.collapseImage);
            ProblemsIcon = View.FindViewById<ImageView>(Resource.Id.problemsIcon);

            // Only the header toggles the day; taps inside the record rows are handled per row.
            HeaderView.Click += View_Click;

            // Wrap plus Mutate gives this ImageView its own drawable state, so tinting the arrow
            // does not recolor other views that load the same drawable resource.
            Drawable drawable = DrawableCompat.Wrap(CollapseImage.Drawable);
            drawable = drawable.Mutate();
            DrawableCompat.SetTint(drawable, ContextCompat.GetColor(Context, Resource.Color.osBlack40));
        }

        /// <summary>
        /// Refreshes the day from the item. It rebuilds every record row and reapplies the expanded
        /// state, problem icon and arrow from the item's flags.
        /// </summary>
        public void Update(TimeCardItemDay item)
        {
            _item = item;
            UpdateRecordsForDay(item);

            RecordsView.Visibility = item.IsExpanded ? ViewStates.Visible : ViewStates.Gone;

            // The orange filter is applied only when the day has meal break problems but no record
            // problems. For example, HasRecordProblems false and HasMealBreakProblems true gives
            // an orange icon; any record problem keeps the icon's layout color.
            if (!item.HasRecordProblems && item.HasMealBreakProblems)
                ProblemsIcon.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.osOrange)), Android.Graphics.PorterDuff.Mode.SrcIn);

            ProblemsIcon.Visibility = item.HasProblems ? ViewStates.Visible : ViewStates.Gone;
            CollapseImage.Visibility = item.IsExpandVisible ? ViewStates.Visible : ViewStates.Gone;
            // 180 degrees turns the arrow to show the expanded state; 0 shows collapsed.
            CollapseImage.Rotation = item.IsExpanded ? 180 : 0;

            Drawable drawable = DrawableCompat.Wrap(CollapseImage.Drawable);
            drawable = drawable.Mutate();
            DrawableCompat.SetTint(drawable, ContextCompat.GetColor(Context, Resource.Color.osBlack40));

            LeftTextView.Text = item.DayHeaderTextLeft;

            TextViewTimeCardHours.SetHours(RightHoursTextView, item.DayHours);
            // The hours text is enabled only when the day can be expanded, which lets the layout
            // style it differently when it cannot.
            RightHoursTextView.Enabled = item.IsExpandVisible;
        }

        /// <summary>
        /// Toggles the day's records only when IsExpandVisible is true. The new state is saved on
        /// _item, so the next Update keeps it.
        /// </summary>
        private void View_Click(object sender, EventArgs e)
        {
            if (_item.IsExpandVisible)
            {
                // Clears the static 180 degree rotation set by Update, so the rotate animation
                // below decides the arrow's angle.
                CollapseImage.Rotation = 0;

                if (!_item.IsExpanded)
                {
                    // Only the expand direction logs an analytics tap; collapsing logs nothing.
                    Ioc.Container.GetService<IAnalyticsService>().Tap(_analyticsFeature, AnalyticsService.Property.TimeCardListRow);
                    _item.IsExpanded = true;
                    AnimationUtility.AnimateRotateRight(CollapseImage, 180, CollapseImage.Width, CollapseImage.Height);
                }
                else
                {
                    _item.IsExpanded = false;
                    AnimationUtility.AnimateRotateLeft(CollapseImage, 180, CollapseImage.Width, CollapseImage.Height);
                }

                RecordsView.Visibility = _item.IsExpanded ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Clears RecordsView and rebuilds it. The meal break bar comes first when the day has a
        /// missed meal break, or when the user has a meal policy and at least one record is
        /// editable. After it, each record gets one inflated detail row. For example, no missed
        /// break, a meal policy and two records of which one has CanEdit gives the bar plus two
        /// rows, three children in total.
        /// </summary>
        private void UpdateRecordsForDay(TimeCardItemDay day)
        {
            RecordsView.RemoveAllViews();

            LayoutInflater inflater = LayoutInflater.From(Context);

            if (day.HasMealBreakMissedProblem || (day.UserHasMealPolicy && day.Records.Any(x => x.CanEdit)))
            {
                MealBreakBarView mealBreakBarView = new MealBreakBarView(Context, Parent, _analyticsFeature);
                mealBreakBarView.AddTapped += MealBreakBar_AddTapped;
                RecordsView.AddView(mealBreakBarView.View);
                mealBreakBarView.Update(day);
            }

            foreach (TimeCardItemRecord item in day.Records)
            {
                View viewTimeCardDetail = inflater.Inflate(Resource.Layout.time_card_list_item_time_detail, Parent, false);
                ConfigureRecordView(viewTimeCardDetail, item);
                RecordsView.AddView(viewTimeCardDetail);
            }
        }

        /// <summary>
        /// Turns a bar tap into AddMealBreakTapped, carrying the employee and work date of the day
        /// last passed to Update.
        /// </summary>
        private void MealBreakBar_AddTapped(object sender, EventArgs e)
        {
            AddMealBreakTapped?.Invoke(this, new TimeCardAddTimeEventArgs {EmployeeId = _item.EmployeeId, WorkDate = _item.WorkDate});
        }

        /// <summary>
        /// Wires one inflated record row. Each handler captures this row's view and timeRecord, so
        /// taps act on that record and write its expansion flags back onto it.
        /// </summary>
        private void ConfigureRecordView(View view, TimeCardItemRecord timeRecord)
        {
            #region Swipe

            // The detail section and arrow are looked up when the row is tapped. Its visibility
            // follows timeRecord.IsExpanded after the toggle, and only the expand direction is
            // logged.
            view.FindViewById<RelativeLayout>(Resource.Id.swipeLayout).Click += (s, e) =>
            {
                LinearLayout linearLayoutRecordsDetails = view.FindViewById<LinearLayout>(Resource.Id.linearLayout_detail);
                ImageView imageRecordsCollapse = view.FindViewById<ImageView>(Resource.Id.collapseImage);

                if (!timeRecord.IsExpanded)
                {
                    Ioc.Container.GetService<IAnalyticsService>().Tap(_analyticsFeature, AnalyticsService.Property.TimeCardListRowExtended);
                    timeRecord.IsExpanded = true;
                    AnimationUtility.AnimateRotateRight(imageRecordsCollapse, 180, imageRecordsCollapse.Width, imageRecordsCollapse.Height);
                }
                else
                {
                    timeRecord.IsExpanded = false;
                    AnimationUtility.AnimateRotateLeft(imageRecordsCollapse, 180, imageRecordsCollapse.Width, imageRecordsCollapse.Height);
                }

                linearLayoutRecordsDetails.Visibility = timeRecord.IsExpanded ? ViewStates.Visible : ViewStates.Gone;
            };

            #endregion

            #region Delete

            TextView deleteLabel = view.FindViewById<TextView>(Resource.Id.deleteLabel);
            deleteLabel.Text = timeRecord.DeleteButtonLabel;

            // Delete shows only for records that are not of type "AutoLunch" and have CanDelete.
            // For example, an "AutoLunch" record with CanDelete true still hides both delete
            // controls.
            ViewStates deleteVisibility = timeRecord.Type != "AutoLunch" && timeRecord.CanDelete ? ViewStates.Visible : ViewStates.Gone;

            ImageView deleteImage = view.FindViewById<ImageView>(Resource.Id.deleteImage);
            deleteImage.Visibility = deleteLabel.Visibility = deleteVisibility;

            deleteImage.Click += delegate
            {
                // A virtual stop punch is sent as null, so only a real stop event id reaches the
                // receiver. TimeRecordId must have a value, or .Value throws
                // InvalidOperationException.
                Guid? stopPunchId = timeRecord.StopIsVirtualPunch ? default : timeRecord.StopRawEventId;

                DeleteTapped?.Invoke(
                    this,
                    new TimeRecordEventArgs
                    {
                        TimeRecordId = timeRecord.TimeRecordId.Value,
                        EmployeeId = timeRecord.EmployeeId,
                        StartPunchId = timeRecord.StartRawEventId,
                        StopPunchId = stopPunchId,
                        Type = timeRecord.Type,
                        StartDateTime = timeRecord.StartDateTime,
                        StopDateTime = timeRecord.StopDateTime
                    });
            };

            // Builds the same args as the delete image, so tapping the label or the icon gives
            // identical events.
            deleteLabel.Click += delegate
            {
                Guid? stopPunchId = timeRecord.StopIsVirtualPunch ? default : timeRecord.StopRawEventId;

                DeleteTapped?.Invoke(
                    this,
                    new TimeRecordEventArgs
                    {
                        TimeRecordId = timeRecord.TimeRecordId.Value,
                        EmployeeId = timeRecord.EmployeeId,
                        StartPunchId = timeRecord.StartRawEventId,
                        StopPunchId = stopPunchId,
                        Type = timeRecord.Type,
                        StartDateTime = timeRecord.StartDateTime,
                        StopDateTime = timeRecord.StopDateTime
                    });
            };

            #endregion

            #region Edit

            TextView editLabel = view.FindViewById<TextView>(Resource.Id.editLabel);
            editLabel.Text = timeRecord.EditButtonLabel;

            // Edit depends only on CanEdit. Unlike delete, no record type is excluded.
            ViewStates editVisibility = timeRecord.CanEdit ? ViewStates.Visible : ViewStates.Gone;
            
            ImageView editImage = view.FindViewById<ImageView>(Resource.Id.editImage);
            editImage.Visibility = editLabel.Visibility = editVisibility;

            editImage.Click += delegate
            {
                // Edit args carry only ids, with no type or times. StopRawEventId is passed as is,
                // even when the stop punch is virtual.
                EditTapped?.Invoke(
                    this,
                    new TimeRecordEventArgs
                    {
                        TimeRecordId = timeRecord.TimeRecordId.Value,
                        EmployeeId = timeRecord.EmployeeId,
                        StartPunchId = timeRecord.StartRawEventId,
                        StopPunchId = timeRecord.StopRawEventId
                    });
            };

            editLabel.Click += delegate
            {
                EditTapped?.Invoke(
                    this,
                    new TimeRecordEventArgs
                    {
                        TimeRecordId = timeRecord.TimeRecordId.Value,
                        EmployeeId = timeRecord.EmployeeId,
                        StartPunchId = timeRecord.StartRawEventId,
                        StopPunchId = timeRecord.StopRawEventId
                    });
            };

            #endregion

            #region Setup Views

            ImageView systemGeneratedIcon = view.FindViewById<ImageView>(Resource.Id.systemGeneratedIcon);
            ImageView problemIcon = view.FindViewById<ImageView>(Resource.Id.problemsIcon);
            // Both icons are driven by flags on the record. The day-level icon in Update is
            // handled separately.
            systemGeneratedIcon.Visibility = timeRecord.IsSystemGenerated ? ViewStates.Visible : ViewStates.Gone;
            problemIcon.Visibility = timeRecord.HasProblems ? ViewStates.Visible : ViewStates.Gone;

            TextView locationLabel = view.FindViewById<TextView>(Resource.Id.locationLabel);
            locationLabel.Text = timeRecord.LocationName;

            TextView costCenterLabel = view.FindViewById<TextView>(Resource.Id.costCenterLabel);
            costCenterLabel.Text = timeRecord.CostCodeName;

            TextView timeRange = view.FindViewById<TextView>(Resource.Id.timeRange);
            timeRange.Text = timeRecord.TimeText;

            TextView hoursText = view.FindViewById<TextView>(Resource.Id.totalHoursTextView);
            // The total and regular hours views in the row reuse the ids of the card's summary
            // views, but are looked up inside this row's view.
            TextViewTimeCardHours.SetHours(hoursText, timeRecord.TotalHours);
            TextView hoursNumber = view.FindViewById<TextView>(Resource.Id.regHoursTextView);
            TextViewTimeCardHours.SetHours(hoursNumber, timeRecord.RegularHours);
            TextView ot1HoursTextView = view.FindViewById<TextView>(Resource.Id.ot1HoursTextView);
            TextViewTimeCardHours.SetHours(ot1HoursTextView, timeRecord.Overtime1Hours);
            TextView ot2HoursTextView = view.FindViewById<TextView>(Resource.Id.ot2HoursTextView);
            TextViewTimeCardHours.SetHours(ot2HoursTextView, timeRecord.Overtime2Hours);

            TextView mealBreakLengthLabel = view.FindViewById<TextView>(Resource.Id.mealBreakLengthLabel);
            
            // The length label is filled only when the record has a meal break length problem. In
            // every other case it is hidden, so the layout's default visibility applies only when
            // a problem is shown.
            if (timeRecord.HasMealBreakLengthProblem)
            {
                mealBreakLengthLabel.Text = timeRecord.MealBreakLengthLabel;
            }
            else
            {
                mealBreakLengthLabel.Visibility = ViewStates.Gone;
            }
            
            
            TextView totalHoursLabelTextView = view.FindViewById<TextView>(Resource.Id.totalHoursLabelTextView);
            totalHoursLabelTextView.Text = timeRecord.TotalHoursLabel;

            TextView regHoursLabelTextView = view.FindViewById<TextView>(Resource.Id.regHoursLabelTextView);
            regHoursLabelTextView.Text = timeRecord.RegularHoursLabel;

            TextView ot1HoursLabelTextView = view.FindViewById<TextView>(Resource.Id.ot1HoursLabelTextView);
            ot1HoursLabelTextView.Text = timeRecord.Overtime1HoursLabel;

            TextView ot2HoursLabelTextView = view.FindViewById<TextView>(Resource.Id.ot2HoursLabelTextView);
            ot2HoursLabelTextView.Text = timeRecord.Overtime2HoursLabel;

            TextView breakHoursLabelTextView = view.FindViewById<TextView>(Resource.Id.breakHoursLabelTextView);
            TextView breakHoursTextView = view.FindViewById<TextView>(Resource.Id.breakHoursTextView);
            TextViewTimeCardHours.SetHours(breakHoursTextView, timeRecord.BreakHours);
            breakHoursLabelTextView.Text = timeRecord.BreakHoursLabel;

            #endregion

            #region Comment

            // The comment area appears only for a non-empty comment; null and "" both hide the
            // whole container.
            if (!string.IsNullOrEmpty(timeRecord.Comment))
            {
                TextView commentTextView = view.FindViewById<TextView>(Resource.Id.comments);
                ImageView collapseCommentImage = view.FindViewById<ImageView>(Resource.Id.collapseCommentImage);
                commentTextView.Text = timeRecord.Comment;
                // Single-line mode shows the comment collapsed to one line. Expanding turns it off
                // so the full text wraps.
                commentTextView.SetSingleLine(!timeRecord.IsCommentExpanded);

                collapseCommentImage.Click += delegate
                {
                    if (!timeRecord.IsCommentExpanded)
                    {
                        // Expanding a comment is logged under the same analytics property as
                        // expanding a record row.
                        Ioc.Container.GetService<IAnalyticsService>().Tap(_analyticsFeature, AnalyticsService.Property.TimeCardListRowExtended);
                        timeRecord.IsCommentExpanded = true;
                        AnimationUtility.AnimateRotateRight(collapseCommentImage, 180, collapseCommentImage.Width, collapseCommentImage.Height);
                    }
                    else
                    {
                        timeRecord.IsCommentExpanded = false;
                        AnimationUtility.AnimateRotateLeft(collapseCommentImage, 180, collapseCommentImage.Width, collapseCommentImage.Height);
                    }

                    commentTextView.SetSingleLine(!timeRecord.IsCommentExpanded);
                };
            }
            else
            {
                // Hiding the container, not just the text, also removes the comment's expand arrow
                // from the row.
                view.FindViewById<LinearLayout>(Resource.Id.commentsContainer).Visibility = ViewStates.Gone;
            }

            #endregion
        }
    }
}
