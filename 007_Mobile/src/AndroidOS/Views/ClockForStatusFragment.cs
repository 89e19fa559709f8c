/*
 * Shows employees who are clocked in and employees on meal break as two lists, with buttons to
 * clock out and to start or end a meal break. CreateView inflates the layout and keeps references
 * to its widgets. Bind then ties the widgets' visibility, enabled state, text and commands to
 * ClockForStatusViewModel, and dims any button that is disabled. When the view model sets
 * TriggerUpdateItemsList above zero, the rows are rebuilt from its Items. Each row's checkbox taps
 * go back to the view model through UpdateEmployeeCheck, and OnResume asks the view model to
 * refresh its list.
 */
using System;
using ReactiveUI;
using Android.App;
using Android.OS;
using Java.Interop;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using System.Reactive.Concurrency;
using Mobile.AndroidOS.Adapters;
using Mobile.AndroidOS.Decorator;
using Mobile.AndroidOS.ValueConverters;
using Fabric.ViewModels;


namespace Mobile.AndroidOS.Views
{
    [Register("mobile.androidos.views.ClockForStatusFragment")]
    public class ClockForStatusFragment : BaseFragment<ClockForStatusViewModel>
    {
        /// <summary>
        /// Widget references are filled from the inflated layout in CreateView. The bindings in
        /// Bind reach the widgets through these properties, so the properties must be set before
        /// those bindings take effect.
        /// </summary>
        public TextView ClockedInTitleLabel { get; private set; }
        public TextView MealBreakTitleLabel { get; private set; }

        public LinearLayout ClockedInRecordsView { get; private set; }
        public LinearLayout MealBreakRecordsView { get; private set; }

        public LinearLayout ClockedInView { get; private set; }
        public LinearLayout MealBreakView { get; private set; }

        public Button StartMealBreakButton { get; private set; }
        public Button ClockOutButton { get; private set; }
        public Button EndMealBreakButton { get; private set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            // The layout is inflated with attachToRoot false, so the container only supplies
            // layout parameters. The view is returned to the caller rather than added to the
            // container here.
            var view = inflater.Inflate(Resource.Layout.clock_for_status_screen, container, false);

            this.ClockedInTitleLabel = view.FindViewById<TextView>(Resource.Id.ClockedInTitleLabel);
            this.MealBreakTitleLabel = view.FindViewById<TextView>(Resource.Id.MealBreakTitleLabel);

            this.ClockedInRecordsView = view.FindViewById<LinearLayout>(Resource.Id.ClockedInRecordsView);
            this.MealBreakRecordsView = view.FindViewById<LinearLayout>(Resource.Id.MealBreakRecordsView);

            this.ClockedInView = view.FindViewById<LinearLayout>(Resource.Id.ClockedInView);
            this.MealBreakView = view.FindViewById<LinearLayout>(Resource.Id.MealBreakView);

            this.StartMealBreakButton = view.FindViewById<Button>(Resource.Id.StartMealBreakButton);
            this.ClockOutButton = view.FindViewById<Button>(Resource.Id.ClockOutButton);
            this.EndMealBreakButton = view.FindViewById<Button>(Resource.Id.EndMealBreakButton);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
        }

        protected override void Bind()
        {
            base.Bind();

            //Buttons Visibility

            B(this.OneWayBind(ViewModel, vm => vm.IsClockedInViewVisible, v => v.ClockedInView.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            // Each section and the clock out button follow a view model flag through
            // BoolToViewStatesConverter, which is given Gone and Visible as its two states.
            B(this.OneWayBind(ViewModel, vm => vm.IsMealBreakViewVisible, v => v.MealBreakView.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind(ViewModel, vm => vm.IsClockOutButtonVisible, v => v.ClockOutButton.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

            B(this.BindCommand(ViewModel, vm => vm.ClockOutCommand, v => v.ClockOutButton));
            // Enabled uses two-way Bind rather than OneWayBind. The WhenAnyValue subscription that
            // follows copies the same flag into the button's opacity.
            B(this.Bind(ViewModel, vm => vm.IsClockOutButtonEnabled, v => v.ClockOutButton.Enabled));
            B(ViewModel.WhenAnyValue(x => x.IsClockOutButtonEnabled)
                .Subscribe((bool status) =>
                {
                    // Full opacity when enabled and 0.6 when disabled, so a disabled button looks
                    // dimmed. The same rule is repeated below for both meal break buttons.
                    ClockOutButton.Alpha = (status) ? 1 : 0.6f;
                }));

            B(this.OneWayBind(ViewModel, vm => vm.IsStartMealBreakButtonVisible, v => v.StartMealBreakButton.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.BindCommand(ViewModel, vm => vm.StartMealBreakCommand, v => v.StartMealBreakButton));
            B(this.Bind(ViewModel, vm => vm.IsStartMealBreakButtonEnabled, v => v.StartMealBreakButton.Enabled));
            B(ViewModel.WhenAnyValue(x => x.IsStartMealBreakButtonEnabled)
                .Subscribe((bool status) =>
                {
                    StartMealBreakButton.Alpha = (status) ? 1 : 0.6f;
                }));

            // Unlike the other two buttons, the end meal break button gets no visibility binding
            // here. Only its enabled state, command, opacity and text are bound.
            B(this.Bind(ViewModel, vm => vm.IsEndMealBreakButtonEnabled, v => v.EndMealBreakButton.Enabled));
            B(this.BindCommand(ViewModel, vm => vm.EndMealBreakCommand, v => v.EndMealBreakButton));
            B(ViewModel.WhenAnyValue(x => x.IsEndMealBreakButtonEnabled)
                .Subscribe((bool status) =>
                {
                    EndMealBreakButton.Alpha = (status) ? 1 : 0.6f;
                }));

            B(this.OneWayBind(ViewModel, vm => vm.ClockOutButtonText, v => v.ClockOutButton.Text));
            B(this.OneWayBind(ViewModel, vm => vm.StartMealBreakButtonText, v => v.StartMealBreakButton.Text));
            B(this.OneWayBind(ViewModel, vm => vm.EndMealBreakButtonText, v => v.EndMealBreakButton.Text));

            // TriggerUpdateItemsList works as a signal. Only values above zero rebuild the rows;
            // zero or a negative value leaves both lists as they are.
            B(ViewModel.WhenAnyValue(x => x.TriggerUpdateItemsList)
                .Subscribe((int flag) =>
                {
                    if (flag > 0)
                    {
                        UpdateLists();
                    }
                }));

            // Both section headings take their text from the view model.
            B(this.OneWayBind(ViewModel, vm => vm.ClockedInTitleLabel, v => v.ClockedInTitleLabel.Text));
            B(this.OneWayBind(ViewModel, vm => vm.InMealBreakTitleLabel, v => v.MealBreakTitleLabel.Text));
        }

        public override void OnResume()
        {
            base.OnResume();

            // Asks the view model to reload its data each time the fragment returns to the
            // foreground. The null-conditional skips the call when no view model is attached yet.
            ViewModel?.UpdateList();
        }

        private void UpdateLists()
        {

            // Both containers are emptied first, so each rebuild replaces the rows from the
            // previous one instead of adding to them.
            this.ClockedInRecordsView.RemoveAllViews();
            this.MealBreakRecordsView.RemoveAllViews();

            foreach (ClockForStatusItem item in ViewModel.Items)
            {
                // A new row view is built for each item. The fragment view's parent is passed as
                // the row's parent for inflation.
                var view = new ClockForStatusItemView(Context, (ViewGroup)View.Parent);
                view.Update(item);

                // Each item goes into exactly one list: IsOnMealBreak true places it under the
                // meal break section, and false places it under clocked in.
                if (item.IsOnMealBreak)
                    MealBreakRecordsView.AddView(view.View);
                else
                    ClockedInRecordsView.AddView(view.View);
                // The fragment listens to each new row, so a checkbox tap reaches
                // StatusItem_OnCheckTapped.
                view.OnCheckTapped += StatusItem_OnCheckTapped;
            }
        }

        private void StatusItem_OnCheckTapped(object sender, ClockForStatusDayCheckTappedEventArgs e)
        {
            // Passes the employee id and the checked state reported by the row to the view model.
            ViewModel.UpdateEmployeeCheck(e.EmployeeId, e.IsChecked);
        }
    }
}
