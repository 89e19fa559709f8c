/*
 * Binds one approval summary row for an employee's pay period. The constructor inflates the
 * approval_summary_item_view layout, looks up each child view once and keeps it as a property, and
 * wires the Details and Approve buttons to callbacks that the owner assigns later. Update copies a
 * whole ApprovalSummaryItem into those views, colours the employee and supervisor status by
 * approval, styles the approve button, and switches between the real card and its loading
 * placeholder. UpdateApproval repeats only the approve-button part, so a change in approval state
 * can be shown without rebinding the row.
 */
using System;
using Android.Content;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using Fabric.ViewModels;

namespace Mobile.AndroidOS.Views
{
    public class ApprovalSummaryItemView : ViewHost
    {
        /// <summary>
        /// Holds the real content of the row; ApprovalSummaryItemPlaceholder is a second card shown
        /// instead while the item isn't downloaded, and after Update exactly one of the two is
        /// visible.
        /// </summary>
        public CardView CardView { get; }

        public CardView ApprovalSummaryItemPlaceholder { get; set; }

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

        public ImageView EmployeeApprovalStatusImageView { get; }
        public TextView EmployeeApprovalStatusLabel { get; }

        public ImageView SupervisorApprovalStatusImageView { get; }
        public TextView SupervisorApprovalStatusLabel { get; }

        public TextView EmployeeNameText { get; }

        public ImageView EmployeeImageView { get; }

        public Button DetailsButton { get; }
        public Button ApproveButton { get; }

        public LinearLayout BreakHoursView { get; set; }

        public TextView EmployeeNamePlaceholderText { get; set; }

        public ImageView ErrorImage { get; }

        public TextView TimeCardErrorsLabel { get; set; }

        /// <summary>
        /// Text views inside the placeholder card. Update fills them with the same name and
        /// approval labels as the real card, plus the loading texts, so the placeholder reads
        /// sensibly before the hours arrive.
        /// </summary>
        public TextView LoadingTimePlaceholderText { get; }
        public TextView LoadingTotalPlaceholerText { get; }
        public TextView EmployeeApprovedPlaceholderText { get; }
        public TextView SupervisorApprovedPlaceholerText { get; }

        public override Android.Views.View View { get; }

        /// <summary>
        /// Assigned by the owner after construction; while null, taps on Details are ignored
        /// because the click handler uses a null-conditional call.
        /// </summary>
        public ISummaryItemViewCallback DetailsAction { get; set; }

        /// <summary>
        /// Same rule as DetailsAction: with no callback set, Approve taps do nothing.
        /// </summary>
        public ICommandItemViewCallback ApproveAction { get; set; }

        public ApprovalSummaryItemView(Context context, Android.Views.ViewGroup parent) : base(context, parent)
        {
            // Inflated with attachToRoot false so the row isn't added to parent here; passing
            // parent still lets the layout's root params resolve against it.
            View = Android.Views.LayoutInflater.From(context).Inflate(Resource.Layout.approval_summary_item_view, parent, false);

            CardView = View.FindViewById<CardView>(Resource.Id.TimeCardView);
            RegHoursTextView = View.FindViewById<TextView>(Resource.Id.ClockedInDurationTextView);
            Ot1HoursTextView = View.FindViewById<TextView>(Resource.Id.clockedOutTextView);
            Ot2HoursTextView = View.FindViewById<TextView>(Resource.Id.ClockedOut2TextView);
            BreakHoursTextView = View.FindViewById<TextView>(Resource.Id.BreakDurationTextView);
            TotalHoursTextView = View.FindViewById<TextView>(Resource.Id.TotalTextView);

            RegHoursLabelTextView = View.FindViewById<TextView>(Resource.Id.TimeInLabelTextView);
            Ot1HoursLabelTextView = View.FindViewById<TextView>(Resource.Id.ClockedOutLabelTextView);
            Ot2HoursLabelTextView = View.FindViewById<TextView>(Resource.Id.ClockedOut2LabelTextView);
            BreakHoursLabelTextView = View.FindViewById<TextView>(Resource.Id.BreakHoursLabelTextView);
            TotalHoursLabelTextView = View.FindViewById<TextView>(Resource.Id.TotalLabelTextView);

            EmployeeNameText = View.FindViewById<TextView>(Resource.Id.EmployeeNameTextView);
            EmployeeImageView = View.FindViewById<ImageView>(Resource.Id.ClockImageView);

            EmployeeApprovalStatusImageView = View.FindViewById<ImageView>(Resource.Id.EmployeeApprovalStatusImageView);
            EmployeeApprovalStatusLabel = View.FindViewById<TextView>(Resource.Id.EmployeeApprovalTextView);

            SupervisorApprovalStatusImageView = View.FindViewById<ImageView>(Resource.Id.SupervisorApprovalStatusImageView);
            SupervisorApprovalStatusLabel = View.FindViewById<TextView>(Resource.Id.SupervisorApprovalTextView);

            DetailsButton = View.FindViewById<Button>(Resource.Id.DetailsButton);
            ApproveButton = View.FindViewById<Button>(Resource.Id.ApproveButton);

            BreakHoursView = View.FindViewById<LinearLayout>(Resource.Id.BreakHoursView);

            EmployeeNamePlaceholderText = View.FindViewById<TextView>(Resource.Id.EmployeeNamePlaceholderTextView);

            ApprovalSummaryItemPlaceholder = View.FindViewById<CardView>(Resource.Id.approvalSummaryItemPlaceholder);

            ErrorImage = View.FindViewById<ImageView>(Resource.Id.errorImageView);

            TimeCardErrorsLabel = View.FindViewById<TextView>(Resource.Id.TimeCardErrorsTextView);

            LoadingTimePlaceholderText = View.FindViewById<TextView>(Resource.Id.LoadingTimePlaceholderTextView);
            LoadingTotalPlaceholerText = View.FindViewById<TextView>(Resource.Id.LoadingTotalPlaceholderTextView);
            EmployeeApprovedPlaceholderText = View.FindViewById<TextView>(Resource.Id.EmployeeApprovalPlaceholderTextView);
            SupervisorApprovedPlaceholerText = View.FindViewById<TextView>(Resource.Id.SupervisorApprovalPlaceholderTextView);

            // The card_radius dimension is converted to whole pixels for the current screen
            // density.
            CardView.Radius = context.Resources.GetDimensionPixelSize(Resource.Dimension.card_radius);

            // Handlers are attached once, at construction; each one passes the row's root View,
            // not the button, to its callback.
            DetailsButton.Click += DetailsButton_Click;
            ApproveButton.Click += ApproveButton_Click;

        }

        private void DetailsButton_Click(object sender, EventArgs e)
        {
            DetailsAction?.OnDetailsPressed(View);
        }

        private void ApproveButton_Click(object sender, EventArgs e)
        {
            ApproveAction?.OnApprovePressed(View);
        }

        /// <summary>
        /// Shows either the placeholder card or the real card, never both: true makes the
        /// placeholder Visible and the card Gone, and false does the reverse. Gone rather than
        /// Invisible means the hidden card takes no space.
        /// </summary>
        void SetPlaceholderVisibility(bool isPlaceholderVisible)
        {
            ApprovalSummaryItemPlaceholder.Visibility = isPlaceholderVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            CardView.Visibility = !isPlaceholderVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }

        /// <summary>
        /// Resets the bound texts, colours and visibility from the item. obj is cast with as, so
        /// anything other than an ApprovalSummaryItem leaves item null and the first property read
        /// throws NullReferenceException.
        /// </summary>
        public void Update(object obj)
        {
            var item = obj as ApprovalSummaryItem;

            // TextViewTimeCardHours.SetHours writes each hours value into its text view; break
            // hours are set the same way further down.
            TextViewTimeCardHours.SetHours(RegHoursTextView, item.RegularHours);
            TextViewTimeCardHours.SetHours(Ot1HoursTextView, item.Overtime1Hours);
            TextViewTimeCardHours.SetHours(Ot2HoursTextView, item.Overtime2Hours);
            TextViewTimeCardHours.SetHours(TotalHoursTextView, item.TotalHours);

            RegHoursLabelTextView.Text = item.RegularHoursLabel;
            TotalHoursLabelTextView.Text = item.TotalHoursLabel;
            Ot1HoursLabelTextView.Text = item.Overtime1HoursLabel;
            Ot2HoursLabelTextView.Text = item.Overtime2HoursLabel;

            // The chained assignment writes one value to both the real card and the placeholder
            // card; the name, the employee label and the supervisor label each go to both.
            EmployeeNameText.Text = EmployeeNamePlaceholderText.Text = item.EmployeeName;

            EmployeeApprovalStatusLabel.Text = EmployeeApprovedPlaceholderText.Text = item.EmployeeApprovedLabel;
            SupervisorApprovalStatusLabel.Text = SupervisorApprovedPlaceholerText.Text = item.SupervisorApprovedLabel;

            LoadingTimePlaceholderText.Text = item.LoadingTimePlaceholderText;
            LoadingTotalPlaceholerText.Text = item.LoadingTotalPlaceholderText;

            DetailsButton.Text = item.DetailsButtonText;
            ApproveButton.Text = item.ApproveButtonText;
            ApproveButton.Enabled = item.CanChangeApproval;

            // The error icon and label share one visibility driven by HasProblems. The message
            // text is set regardless, but it can only be seen when HasProblems is true.
            TimeCardErrorsLabel.Visibility = ErrorImage.Visibility = item.HasProblems ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            TimeCardErrorsLabel.Text = item.ErrorMessage;

            TextViewTimeCardHours.SetHours(BreakHoursTextView, item.BreakHours);
            BreakHoursLabelTextView.Text = item.BreakHoursLabel;

            // Status colour is green when approved and light_gray otherwise, applied to both the
            // label text and the icon tint. Each branch sets both values, so a reused row never
            // keeps the previous item's colour.
            if (item.PayPeriodSummary.IsEmployeeApproved)
            {
                EmployeeApprovalStatusLabel.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.green));
                EmployeeApprovalStatusImageView.ImageTintList = ContextCompat.GetColorStateList(Context, Resource.Color.green);
            }
            else
            {
                EmployeeApprovalStatusLabel.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.light_gray));
                EmployeeApprovalStatusImageView.ImageTintList = ContextCompat.GetColorStateList(Context, Resource.Color.light_gray);

            }

            if (item.PayPeriodSummary.IsSupervisorApproved)
            {
                SupervisorApprovalStatusLabel.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.green));
                SupervisorApprovalStatusImageView.ImageTintList = ContextCompat.GetColorStateList(Context, Resource.Color.green);
            }
            else
            {
                SupervisorApprovalStatusLabel.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Color.light_gray));
                SupervisorApprovalStatusImageView.ImageTintList = ContextCompat.GetColorStateList(Context, Resource.Color.light_gray);
            }

            // Approve button styling uses green text and background selectors when approved and
            // white ones otherwise; the text colour is loaded from a drawable resource as a colour
            // state list.
            if (item.IsApproved)
            {
                ApproveButton.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Drawable.button_text_selector_green));
                ViewCompat.SetBackground(ApproveButton, Context.GetDrawable(Resource.Drawable.button_selector_green));

            }
            else
            {
               
                ApproveButton.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Drawable.button_text_selector_white));
                ViewCompat.SetBackground(ApproveButton, Context.GetDrawable(Resource.Drawable.button_selector_white));
            }

            // Runs after the selector background is set, so when approval can't be changed it
            // replaces that background with plain light_gray. Enabled was already set false above
            // in this case.
            if (!item.CanChangeApproval)
            {
                ApproveButton.SetBackgroundResource(Resource.Color.light_gray);
            }

            // Last step: an item that isn't downloaded shows the placeholder. For example,
            // IsDownloaded false gives SetPlaceholderVisibility(true), so the placeholder is
            // Visible and CardView is Gone.
            SetPlaceholderVisibility(!item.IsDownloaded);
        }

        /// <summary>
        /// Lighter refresh for approval changes. It sets only the approve button's text, enabled
        /// state and styling, with the same rules and order as Update, and leaves hours, names,
        /// status colours and placeholder visibility untouched. Keep this and the matching block in
        /// Update in step when changing button styling.
        /// </summary>
        public void UpdateApproval(ApprovalSummaryItem item)
        {
            ApproveButton.Text = item.ApproveButtonText;
            ApproveButton.Enabled = item.CanChangeApproval;

            if (item.IsApproved)
            {
                ApproveButton.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Drawable.button_text_selector_green));
                ViewCompat.SetBackground(ApproveButton, Context.GetDrawable(Resource.Drawable.button_selector_green));

            }
            else
            {
                ApproveButton.SetTextColor(ContextCompat.GetColorStateList(Context, Resource.Drawable.button_text_selector_white));
                ViewCompat.SetBackground(ApproveButton, Context.GetDrawable(Resource.Drawable.button_selector_white));
            }

            if (!item.CanChangeApproval)
            {
                ApproveButton.SetBackgroundResource(Resource.Color.light_gray);
            }
        }
    }
}
