/*
 * Runs the clock-in and clock-out screen as an Android fragment bound to a ClockForViewModel.
 * CreateView inflates the layout, stores each widget in a property, sizes the go and stop labels
 * alike and gives them backgrounds that change with press and enabled state. Bind reads those
 * widget properties, so they must be filled before it runs: it pushes view-model texts, visibility
 * and clickability onto the widgets and routes taps to view-model commands. Date and time picker
 * callbacks pack the chosen value as JSON extras for ScreenDismissed, and the exported methods let
 * Java code query and drive the same view model.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using Fabric.Base.Utils;
using Fabric.Core.Utils;
using Fabric.Services;
using Fabric.ViewModels;
using Fabric.ViewModels.Utils;
using Java.Util;
using Mobile.AndroidOS.Utils;
using Mobile.AndroidOS.ValueConverters;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Java.Interop;

namespace Mobile.AndroidOS.Views
{
    /// <summary>
    /// Gives the Java peer a fixed class name, which the Export-attributed methods below are
    /// reached through.
    /// </summary>
    [Android.Runtime.Register("mobile.androidos.views.ClockForFragment")]
    public class ClockForFragment : BaseFragment<ClockForViewModel>, IClockForFragment, TimePickerDialog.IOnTimeSetListener, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Red, green and blue components from 0 to 255, in normal, pressed and disabled shades for
        /// the go (green) and stop (red) backgrounds.
        /// </summary>
        private Color GreenNormal = new Color(64, 180, 73);
        private Color GreenPressed = new Color(0, 105, 2);
        private Color GreenDisabled = new Color(162, 224, 169);
        private Color RedNormal = new Color(235, 32, 38);
        private Color RedPressed = new Color(127, 17, 0);
        private Color RedDisabled = new Color(235, 146, 150);
        private Color OrangeNormal = new Color(240, 144, 47);
        /// <summary>
        /// A StateListDrawable shows the first entry whose state set matches, so entries are added
        /// pressed, then enabled, then the wildcard set, which matches anything left over, such as
        /// a disabled view.
        /// </summary>
        private int[] StateNormal = { Android.Resource.Attribute.StateEnabled };
        private int[] StatePressed = { Android.Resource.Attribute.StatePressed };
        private int[] StateDisabled = StateSet.WildCard?.ToArray();

        public TextView EmployeeCrewNameLabel { get; private set; }
        public SizingTextView GoButtonTextView { get; private set; }
        public SizingTextView StopButtonTextView { get; private set; }
        public Button MealBreakButton { get; private set; }
        public RelativeLayout MealBreakLayout { get; private set; }
        public TextView CostCodeNameLabel { get; private set; }
        public TextView LocationNameLabel { get; private set; }
        public TextView EquipmentNameLabel { get; private set; }
        public View EquipmentNameDivider { get; private set; }
        public TextView DateLabelText { get; private set; }
        public TextView TimeLabelText { get; private set; }
        public RelativeLayout OthersClockedInStateLayout { get; private set; }
        public ImageButton OthersClockedInStateImageButton { get; private set; }
        public TextView OthersClockedInStateTitleTextView { get; private set; }
        public TextView OthersClockedInStateSubtitleTextView { get; private set; }
        public View OthersClockedInStateLeftSpacer { get; private set; }
        public TextView SyncUpdatedTextView { get; private set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_clockfor, container, false);

            EmployeeCrewNameLabel = view.FindViewById<TextView>(Resource.Id.lbl_employee_crew_name);
            GoButtonTextView = view.FindViewById<SizingTextView>(Resource.Id.lbl_go);
            StopButtonTextView = view.FindViewById<SizingTextView>(Resource.Id.lbl_stop);
            MealBreakButton = view.FindViewById<Button>(Resource.Id.btn_meal);
            MealBreakLayout = view.FindViewById<RelativeLayout>(Resource.Id.layout_meal);
            CostCodeNameLabel = view.FindViewById<TextView>(Resource.Id.lbl_costcode_name);
            LocationNameLabel = view.FindViewById<TextView>(Resource.Id.lbl_location_name);
            EquipmentNameLabel = view.FindViewById<TextView>(Resource.Id.lbl_equipment_name);
            EquipmentNameDivider = view.FindViewById<View>(Resource.Id.div_clock_equipment);
            DateLabelText = view.FindViewById<TextView>(Resource.Id.lbl_date);
            TimeLabelText = view.FindViewById<TextView>(Resource.Id.lbl_time);
            OthersClockedInStateLayout = view.FindViewById<RelativeLayout>(Resource.Id.layout_others_clocked_in_bar);
            OthersClockedInStateImageButton = view.FindViewById<ImageButton>(Resource.Id.btn_others_clocked_in_bar);
            OthersClockedInStateTitleTextView = view.FindViewById<TextView>(Resource.Id.lbl_others_clocked_in_bar_title);
            OthersClockedInStateLeftSpacer = view.FindViewById<View>(Resource.Id.view_others_clocked_in_bar_left_spacer);
            OthersClockedInStateSubtitleTextView = view.FindViewById<TextView>(Resource.Id.lbl_others_clocked_in_bar_message);
            SyncUpdatedTextView = view.FindViewById<TextView>(Resource.Id.lbl_last_sync);

            // Both labels size their text against the longer of the two strings so they look
            // alike; for "Go" and "Stop" the sizing string is "Stop". The texts are read only once
            // here, so later changes through binding don't update the sizing string.
            GoButtonTextView.SizingString = StopButtonTextView.SizingString = Arr.Array(ViewModel.GoButtonText, ViewModel.StopButtonText).MaxBy(s => s.Length);

            // Added in the order pressed, enabled, wildcard, so a pressed view takes the dark
            // shade before the enabled entry can match, and the pale shade shows only when neither
            // matches.
            var goSelector = new StateListDrawable();
            goSelector.AddState(StatePressed, new StopGoDrawable(1, GreenPressed));
            goSelector.AddState(StateNormal, new StopGoDrawable(1, GreenNormal));
            goSelector.AddState(StateDisabled, new StopGoDrawable(1, GreenDisabled));
            GoButtonTextView.Background = goSelector;
            // The label is a text view, so it is made clickable for the command binding's taps to
            // reach it.
            GoButtonTextView.Clickable = true;

            var stopSelector = new StateListDrawable();
            stopSelector.AddState(StatePressed, new StopGoDrawable(2, RedPressed));
            stopSelector.AddState(StateNormal, new StopGoDrawable(2, RedNormal));
            stopSelector.AddState(StateDisabled, new StopGoDrawable(2, RedDisabled));
            StopButtonTextView.Background = stopSelector;
            StopButtonTextView.Clickable = true;

            // The tint list comes from a color resource, so the meal button can shade by state
            // without a custom drawable.
            ViewCompat.SetBackgroundTintList(MealBreakButton, ContextCompat.GetColorStateList(Context, Resource.Color.button_yellow));

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) => base.OnViewCreated(view, savedInstanceState);

        protected override void Bind()
        {
            base.Bind();

            // Button texts are one-way: the view model sets them and the view never writes back.
            B(this.OneWayBind(ViewModel, vm => vm.GoButtonText, v => v.GoButtonTextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.StopButtonText, v => v.StopButtonTextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.MealBreakButtonText, v => v.MealBreakButton.Text));

            // Enabled is bound both ways here, unlike the one-way bindings around it.
            B(this.Bind(ViewModel, vm => vm.IsGoButtonEnabled, v => v.GoButtonTextView.Enabled));
            B(this.Bind(ViewModel, vm => vm.IsStopButtonEnabled, v => v.StopButtonTextView.Enabled));

            B(this.BindCommand(ViewModel, vm => vm.MealBreakCommand, v => v.MealBreakButton));
            B(this.Bind(ViewModel, vm => vm.IsMealBreakButtonEnabled, v => v.MealBreakButton.Enabled));
            // Beside the enabled binding, a disabled meal button is dimmed to 70% opacity and an
            // enabled one is fully opaque.
            B(ViewModel.WhenAnyValue(x => x.IsMealBreakButtonEnabled).Subscribe(status => MealBreakButton.Alpha = status ? 1 : 0.7f));

            // The whole meal layout, not only the button, follows the visibility flag, with Gone
            // passed to the converter.
            B(this.OneWayBind(ViewModel, vm => vm.IsMealBreakButtonVisible, v => v.MealBreakLayout.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone)));

            // Each command binding runs the view-model command when its widget is tapped.
            B(this.BindCommand(ViewModel, vm => vm.ClockInCommand, v => v.GoButtonTextView));
            B(this.BindCommand(ViewModel, vm => vm.ClockOutCommand, v => v.StopButtonTextView));
            B(this.BindCommand(ViewModel, vm => vm.ChooseEmployeeCommand, v => v.EmployeeCrewNameLabel));
            B(this.BindCommand(ViewModel, vm => vm.ChooseCostCodeCommand, v => v.CostCodeNameLabel));
            B(this.BindCommand(ViewModel, vm => vm.ChooseLocationCommand, v => v.LocationNameLabel));
            B(this.BindCommand(ViewModel, vm => vm.ChooseEquipmentCommand, v => v.EquipmentNameLabel));
            B(this.BindCommand(ViewModel, vm => vm.ChooseDateCommand, v => v.DateLabelText));
            B(this.BindCommand(ViewModel, vm => vm.ChooseTimeCommand, v => v.TimeLabelText));

            B(this.OneWayBind(ViewModel, vm => vm.LastSyncDateText, v => v.SyncUpdatedTextView.Text));

            B(this.OneWayBind(ViewModel, vm => vm.EmployeeCrewLabelText, v => v.EmployeeCrewNameLabel.Text));
            B(this.OneWayBind(ViewModel, vm => vm.CostCodeLabelText, v => v.CostCodeNameLabel.Text));
            B(this.OneWayBind(ViewModel, vm => vm.LocationLabelText, v => v.LocationNameLabel.Text));
            B(this.OneWayBind(ViewModel, vm => vm.EquipmentLabelText, v => v.EquipmentNameLabel.Text));

            // Only Clickable is driven here, so the labels stay enabled while tap handling is
            // switched on or off.
            B(this.OneWayBind(ViewModel, vm => vm.IsEmployeeCrewLabelEnabled, v => v.EmployeeCrewNameLabel.Clickable));
            B(this.OneWayBind(ViewModel, vm => vm.IsCostCodeLabelEnabled, v => v.CostCodeNameLabel.Clickable));
            B(this.OneWayBind(ViewModel, vm => vm.IsLocationLabelEnabled, v => v.LocationNameLabel.Clickable));
            B(this.OneWayBind(ViewModel, vm => vm.IsEquipmentLabelEnabled, v => v.EquipmentNameLabel.Clickable));

            // One flag drives both the equipment label and its divider, so they appear and
            // disappear together.
            B(this.OneWayBind(ViewModel, vm => vm.IsEquipmentLabelVisible, v => v.EquipmentNameLabel.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone)));
            B(this.OneWayBind(ViewModel, vm => vm.IsEquipmentLabelVisible, v => v.EquipmentNameDivider.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone)));

            B(this.OneWayBind(ViewModel, vm => vm.DateLabelText, v => v.DateLabelText.Text));
            B(this.OneWayBind(ViewModel, vm => vm.TimeLabelText, v => v.TimeLabelText.Text));
            // A single flag switches tap handling for both the date and the time label.
            B(this.OneWayBind(ViewModel, vm => vm.IsDateTimeLabelEnabled, v => v.DateLabelText.Clickable));
            B(this.OneWayBind(ViewModel, vm => vm.IsDateTimeLabelEnabled, v => v.TimeLabelText.Clickable));

            B(this.OneWayBind(ViewModel, vm => vm.IsOthersBarVisible, v => v.OthersClockedInStateLayout.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone)));
            B(this.OneWayBind(ViewModel, vm => vm.OthersClockedInTitle, v => v.OthersClockedInStateTitleTextView.Text));
            B(this.OneWayBind(ViewModel, vm => vm.OthersClockedInSubtitle, v => v.OthersClockedInStateSubtitleTextView.Text));
            // The subtitle string drives both the text and, through its length, the visibility of
            // the subtitle view.
            B(this.OneWayBind(ViewModel, vm => vm.OthersClockedInSubtitle, v => v.OthersClockedInStateSubtitleTextView.Visibility, null, new StringLengthToViewStatesConverter(ViewStates.Gone)));

            // The image button and its left spacer share one visibility flag.
            B(this.OneWayBind(ViewModel, vm => vm.IsOthersBarButtonVisible, v => v.OthersClockedInStateImageButton.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone)));
            B(this.OneWayBind(ViewModel, vm => vm.IsOthersBarButtonVisible, v => v.OthersClockedInStateLeftSpacer.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone)));
            B(this.BindCommand(ViewModel, vm => vm.ShowClockedInListScreenCommand, v => v.OthersClockedInStateImageButton));
        }

        /// <summary>
        /// The picker's month is zero-based and DateTime's is one-based, so March arrives as 2 and
        /// is built as month 3. The date is sent as JSON extras through ScreenDismissed tagged as
        /// the date picker.
        /// </summary>
        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            var extras = Extras.Create(Constants.ExtraKeys.selectedDate, new DateTime(year, month + 1, dayOfMonth));
            ViewModel.ScreenDismissed(Screen.DatePicker, extras.ToJson());
        }

        /// <summary>
        /// Clamps the picked time against the current clock, then reports it with a warning flag
        /// when it was moved. If today is selected, a later time is pulled back; for example, at
        /// 14:30 picking 16:10 gives 14:10 (hour clamped, minute 10 not past 30) and picking 14:45
        /// gives 14:30, both flagged as future. If the minimum date is selected, an earlier time is
        /// pushed forward to now in the same way.
        /// </summary>
        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            var isFutureTimeSelected = false;
            var isPastTimeSelected = false;

            if (ViewModel.IsTodaySelected)
            {
                // After the hour is clamped it equals the current hour, so the minute check below
                // also runs on it.
                if (hourOfDay > DateTime.Now.Hour)
                {
                    hourOfDay = DateTime.Now.Hour;
                    isFutureTimeSelected = true;
                }

                if (hourOfDay == DateTime.Now.Hour)
                {
                    if (minute > DateTime.Now.Minute)
                    {
                        minute = DateTime.Now.Minute;
                        isFutureTimeSelected = true;
                    }
                }
            }
            else if (ViewModel.IsMinimumDateSelected)
            {
                if (hourOfDay < DateTime.Now.Hour)
                {
                    hourOfDay = DateTime.Now.Hour;
                    isPastTimeSelected = true;
                }

                if (hourOfDay == DateTime.Now.Hour)
                {
                    if (minute < DateTime.Now.Minute)
                    {
                        minute = DateTime.Now.Minute;
                        isPastTimeSelected = true;
                    }
                }
            }


            // Only the time of day counts: hours and minutes are added to DateTime.MinValue, so
            // 14:10 becomes 14:10 on the year-one minimum date, sent under the same selectedDate
            // key the date picker uses.
            var extras = Extras.Create(Constants.ExtraKeys.selectedDate, DateTime.MinValue.AddHours(hourOfDay).AddMinutes(minute));

            // The two clamping branches are exclusive, so at most one warning key is added.
            if (isFutureTimeSelected)
            {
                extras.Put(Constants.ExtraKeys.ShowFutureTimeWarning, true);
            }
            else if (isPastTimeSelected)
            {
                extras.Put(Constants.ExtraKeys.ShowPastTimeWarning, true);
            }

            ViewModel.ScreenDismissed(Screen.TimePicker, extras.ToJson());
        }

        /// <summary>
        /// Each of these overrides forwards to the base implementation unchanged; the Export
        /// attribute publishes it to Java under the quoted name.
        /// </summary>
        [Export("viewModelId")]
        public override string ViewModelId()
        {
            return base.ViewModelId();
        }

        [Export("screenDismissed")]
        public override void ScreenDismissed(string screen, string extras)
        {
            base.ScreenDismissed(screen, extras);
        }

        [Export("backPressed")]
        public override bool BackPressed()
        {
            return base.BackPressed();
        }

        /// <summary>
        /// The four counts are handed to the view model unchanged.
        /// </summary>
        [Export("setClockedInStateForOthers")]
        public void SetClockedInStateForOthers(int employeeCount, int locationCount, int costCodeCount, int mealBreakCount)
        {
            ViewModel.SetClockedInStateForOthers(employeeCount, locationCount, costCodeCount, mealBreakCount);
        }

        /// <summary>
        /// The Java date is converted to a DateTime before it reaches the view model.
        /// </summary>
        [Export("setSyncState")]
        public void SetSyncState(Date lastSyncDate)
        {
            ViewModel.SetSyncState(lastSyncDate.ToDateTime());
        }
    }
}
