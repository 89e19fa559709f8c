/*
 * Shows the Android screen for adding a time entry: location, cost code, optional equipment, start
 * date and time, an optional clock-out stop date and time, and comments. CreateView inflates the
 * layout and stores each widget in a public property, and these properties are null until it runs.
 * OnViewCreated sends taps on the underlined selector texts to view-model commands. Bind ties
 * texts, visibility and enabled states to TimeCardAddTimeViewModel through ReactiveUI. As the date
 * and time picker listener, the fragment sends each picked value to the view model as JSON extras,
 * along with the integer stored under "tag" in its Arguments.
 */
using System;
using System.Reactive.Disposables;
using Android.App;
using Android.Content;
using Android.Gms.Tasks;
using Android.Graphics;
using Android.Hardware.Lights;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content;
using Fabric.Services;
using Fabric.Services.JobClock;
using Fabric.ViewModels;
using Fabric.ViewModels.Messages;
using Fabric.ViewModels.Utils;
using Java.Interop;
using ReactiveUI;
using AlertDialog = Android.App.AlertDialog;

namespace Mobile.AndroidOS.Views;

/// <summary>
/// The registered name gives this class a fixed Java class name on the Android side, so the runtime
/// can find and instantiate it by that name.
/// </summary>
[Register("mobile.androidos.views.TimeCardAddTimeFragment")]
public class TimeCardAddTimeFragment : BaseFragment<TimeCardAddTimeViewModel>, TimePickerDialog.IOnTimeSetListener, DatePickerDialog.IOnDateSetListener
{
    #region Public Properties

    /// <summary>
    /// Each widget property is assigned once in CreateView. The null! initializer only silences
    /// nullable warnings, so reading a property before CreateView runs yields null.
    /// </summary>
    public TextView LocationTextView { get; private set; } = null!;
    public TextView SelectLocationTextView { get; private set; } = null!;

    public TextView CostCodeTextView { get; private set; } = null!;
    public TextView SelectCostCodeTextView { get; private set; } = null!;

    public TextView EquipmentTextView { get; private set; } = null!;
    public TextView SelectEquipmentTextView { get; private set; } = null!;

    public TextView StartDateTextView { get; private set; } = null!;
    public TextView SelectDateTextView { get; private set; } = null!;

    public TextView StartTimeTextView { get; private set; } = null!;
    public TextView SelectTimeTextView { get; private set; } = null!;

    public TextView StopDateTextView { get; private set; } = null!;
    public TextView SelectStopDateTextView { get; private set; } = null!;

    public TextView StopTimeTextView { get; private set; } = null!;
    public TextView SelectStopTimeTextView { get; private set; } = null!;

    /// <summary>
    /// Two-way bound to ClockOutOn in Bind; the same flag shows or hides StopDateTimePanel.
    /// </summary>
    public Switch ClockOutSwitch { get; private set; } = null!;
    public TextView ClockOutTextView { get; private set; } = null!;

    public Button CancelButton { get; private set; } = null!;
    public Button SaveButton { get; private set; } = null!;

    public LinearLayout StopDateTimePanel { get; private set; } = null!;

    /// <summary>
    /// These labels take their text from the view model's matching ChangedLabel properties, one per
    /// editable field.
    /// </summary>
    public TextView LocationChangedTextView { get; private set; } = null!;
    public TextView CostCodeChangedTextView { get; private set; } = null!;
    public TextView EquipmentChangedTextView { get; private set; } = null!;
    public TextView StartChangedTextView { get; private set; } = null!;
    public TextView StopChangedTextView { get; private set; } = null!;

    /// <summary>
    /// Warning and error icons sit on both the start and the stop rows. Their visibility follows
    /// WarningText and ErrorText.
    /// </summary>
    public ImageView WarningStartImageView { get; private set; } = null!;
    public ImageView ErrorStartImageView { get; private set; } = null!;
    public ImageView WarningStopImageView { get; private set; } = null!;
    public ImageView ErrorStopImageView { get; private set; } = null!;

    public TextView WarningTextView { get; private set; } = null!;
    public TextView ErrorTextView { get; private set; } = null!;

    public LinearLayout EquipmentPanel { get; private set; } = null!;
    public TextView CommentTextView { get; set; } = null!;
    public EditText CommentEditText { get; set; } = null!;

    /// <summary>
    /// Looked up by id inside the inflated layout. Its Touch handler is what hides the keyboard
    /// when the user taps outside an input.
    /// </summary>
    public LinearLayout RootView { get; private set; } = null!;
    #endregion

    #region Overrides

    /// <summary>
    /// Only defers to BaseFragment; nothing screen-specific happens on start or stop.
    /// </summary>
    public override void OnStart()
    {
        base.OnStart();
    }

    public override void OnStop()
    {
        base.OnStop();
    }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        // Inflates with attachToRoot false, because the fragment framework adds the returned view
        // to the container itself.
        View rootView = inflater.Inflate(Resource.Layout.TimeCardAddTimeFragment, container, false);

        // Every lookup must succeed before OnViewCreated and Bind use these properties. An id
        // missing from the layout leaves its property null, and the first use then fails.
        ClockOutSwitch = rootView.FindViewById<Switch>(Resource.Id.clockOutSwitch);
        StopDateTimePanel = rootView.FindViewById<LinearLayout>(Resource.Id.stopDateTimePanel);

        LocationTextView = rootView.FindViewById<TextView>(Resource.Id.locationTextView);
        SelectLocationTextView = rootView.FindViewById<TextView>(Resource.Id.selectLocationTextView);

        CostCodeTextView = rootView.FindViewById<TextView>(Resource.Id.costCodeTextView);
        SelectCostCodeTextView = rootView.FindViewById<TextView>(Resource.Id.selectCostCodeTextView);

        SelectEquipmentTextView = rootView.FindViewById<TextView>(Resource.Id.selectEquipmentTextView);
        EquipmentTextView = rootView.FindViewById<TextView>(Resource.Id.equipmentTextView);

        StartDateTextView = rootView.FindViewById<TextView>(Resource.Id.startDateTextView);
        SelectDateTextView = rootView.FindViewById<TextView>(Resource.Id.selectDateTextView);

        StartTimeTextView = rootView.FindViewById<TextView>(Resource.Id.startTimeTextView);
        SelectTimeTextView = rootView.FindViewById<TextView>(Resource.Id.selectTimeTextView);

        StopDateTextView = rootView.FindViewById<TextView>(Resource.Id.stopDateTextView);
        SelectStopDateTextView = rootView.FindViewById<TextView>(Resource.Id.selectStopDateTextView);

        StopTimeTextView = rootView.FindViewById<TextView>(Resource.Id.stopTimeTextView);
        SelectStopTimeTextView = rootView.FindViewById<TextView>(Resource.Id.selectStopTimeTextView);

        LocationChangedTextView = rootView.FindViewById<TextView>(Resource.Id.locationChangedTextView);
        CostCodeChangedTextView = rootView.FindViewById<TextView>(Resource.Id.costCodeChangedTextView);
        EquipmentChangedTextView = rootView.FindViewById<TextView>(Resource.Id.equipmentChangedTextView);
        StartChangedTextView = rootView.FindViewById<TextView>(Resource.Id.startChangedTextView);
        StopChangedTextView = rootView.FindViewById<TextView>(Resource.Id.stopChangedTextView);

        WarningStartImageView = rootView.FindViewById<ImageView>(Resource.Id.warningStartImageView);
        ErrorStartImageView = rootView.FindViewById<ImageView>(Resource.Id.errorStartImageView);
        WarningStopImageView = rootView.FindViewById<ImageView>(Resource.Id.warningStopImageView);
        ErrorStopImageView = rootView.FindViewById<ImageView>(Resource.Id.errorStopImageView);

        WarningTextView = rootView.FindViewById<TextView>(Resource.Id.warningTextView);
        ErrorTextView = rootView.FindViewById<TextView>(Resource.Id.errorTextView);

        EquipmentPanel = rootView.FindViewById<LinearLayout>(Resource.Id.equipmentPanel);

        ClockOutTextView = rootView.FindViewById<TextView>(Resource.Id.clockOutTextView);
        CommentTextView = rootView.FindViewById<TextView>(Resource.Id.commentTextView);
        CommentEditText = rootView.FindViewById<EditText>(Resource.Id.commentEditText);

        // Assigning PaintFlags replaces the whole flag set with only the underline, so these texts
        // look like links. Bind later resets the cost-code one depending on IsCostCodeEnabled.
        SelectLocationTextView.PaintFlags = PaintFlags.UnderlineText;
        SelectCostCodeTextView.PaintFlags = PaintFlags.UnderlineText;
        SelectEquipmentTextView.PaintFlags = PaintFlags.UnderlineText;
        SelectDateTextView.PaintFlags = PaintFlags.UnderlineText;
        SelectTimeTextView.PaintFlags = PaintFlags.UnderlineText;
        SelectStopDateTextView.PaintFlags = PaintFlags.UnderlineText;
        SelectStopTimeTextView.PaintFlags = PaintFlags.UnderlineText;

        CancelButton = rootView.FindViewById<Button>(Resource.Id.cancelButton);
        SaveButton = rootView.FindViewById<Button>(Resource.Id.saveButton);
        
        RootView = rootView.FindViewById<LinearLayout>(Resource.Id.rootView);

        // Ties the keyboard-hiding handler to the root layout for the life of this inflated view.
        RootView.Touch += View_Touch;

        return rootView;
    }

    /// <summary>
    /// Runs after CreateView, so the selector views are set here. Each click only executes a
    /// view-model command with a null parameter, and the view model decides what opens.
    /// </summary>
    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        SelectLocationTextView.Click += (s, e) => ViewModel.ChooseLocationCommand.Execute(null);
        SelectCostCodeTextView.Click += (s, e) => ViewModel.ChooseCostCodeCommand.Execute(null);
        SelectEquipmentTextView.Click += (s, e) => ViewModel.ChooseEquipmentCommand.Execute(null);
        // The start pickers use different commands from the stop pickers. This fragment implements
        // the picker listener interfaces, whose callbacks are OnTimeSet and OnDateSet below.
        SelectTimeTextView.Click += (s, e) => ViewModel.ShowTimePickerCommand.Execute(null);
        SelectDateTextView.Click += (s, e) => ViewModel.ShowDatePickerCommand.Execute(null);
        SelectStopTimeTextView.Click += (s, e) => ViewModel.ShowStopTimePickerCommand.Execute(null);
        SelectStopDateTextView.Click += (s, e) => ViewModel.ShowStopDatePickerCommand.Execute(null);
        // Save reuses the touch handler with synthetic, unhandled TouchEventArgs to hide the
        // keyboard and clear focus. The save command itself is attached separately in Bind through
        // BindCommand.
        SaveButton.Click += (s, e) => View_Touch(s, new View.TouchEventArgs(false, null));
    }

    public override void OnDestroyView()
    {
        base.OnDestroyView();

        SelectLocationTextView.Click -= (s, e) => ViewModel.ChooseLocationCommand.Execute(null);
        SelectCostCodeTextView.Click -= (s, e) => ViewModel.ChooseCostCodeCommand.Execute(null);
        SelectEquipmentTextView.Click -= (s, e) => ViewModel.ChooseEquipmentCommand.Execute(null);
        SelectTimeTextView.Click -= (s, e) => ViewModel.ShowTimePickerCommand.Execute(null);
        SelectDateTextView.Click -= (s, e) => ViewModel.ShowDatePickerCommand.Execute(null);
        SelectStopTimeTextView.Click -= (s, e) => ViewModel.ShowStopTimePickerCommand.Execute(null);
        SelectStopDateTextView.Click -= (s, e) => ViewModel.ShowStopDatePickerCommand.Execute(null);
    }

    /// <summary>
    /// Runs after base.Bind and assumes ViewModel is non-null, as the ! before WhenAnyValue shows.
    /// Most labels flow one way from view model to view; ClockOutOn, CommentsText and IsSaveEnabled
    /// are bound both ways.
    /// </summary>
    protected override void Bind()
    {
        base.Bind();

        B(this.OneWayBind(ViewModel, vm => vm.LocationLabel, v => v.LocationTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.CostCodeLabel, v => v.CostCodeTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.EquipmentLabel, v => v.EquipmentTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.StartDateLabel, v => v.StartDateTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.StartTimeLabel, v => v.StartTimeTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.StopDateLabel, v => v.StopDateTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.StopTimeLabel, v => v.StopTimeTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.ClockOutLabel, v => v.ClockOutTextView.Text));

        // These show the current selections inside the underlined selector views, so each view
        // updates as soon as the view-model property changes.
        B(this.OneWayBind(ViewModel, vm => vm.SelectedLocationText, v => v.SelectLocationTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.SelectedCostCodeText, v => v.SelectCostCodeTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.SelectedEquipmentText, v => v.SelectEquipmentTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.SelectedStartDateText, v => v.SelectDateTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.SelectedStartTimeText, v => v.SelectTimeTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.SelectedStopDateText, v => v.SelectStopDateTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.SelectedStopTimeText, v => v.SelectStopTimeTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.LocationChangedLabel, v => v.LocationChangedTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.CostCodeChangedLabel, v => v.CostCodeChangedTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.EquipmentChangedLabel, v => v.EquipmentChangedTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.StartChangedLabel, v => v.StartChangedTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.StopChangedLabel, v => v.StopChangedTextView.Text));

        B(this.OneWayBind(ViewModel, vm => vm.SaveButtonText, v => v.SaveButton.Text));
        B(this.OneWayBind(ViewModel, vm => vm.CancelButtonText, v => v.CancelButton.Text));

        // The converter is built with Gone and Visible and maps IsEquipmentVisible onto one of
        // them. Gone removes the panel from layout rather than leaving blank space.
        B(this.OneWayBind(ViewModel, vm => vm.IsEquipmentVisible, v => v.EquipmentPanel.Visibility, null, new ValueConverters.BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        B(this.OneWayBind(ViewModel, vm => vm.IsCostCodeEnabled, v => v.SelectCostCodeTextView.Enabled));
        // Setting Enabled alone does not change how the text looks, so this subscription also
        // restyles the cost-code selector. It runs on every IsCostCodeEnabled change, including
        // the current value when the subscription starts.
        B(ViewModel!.WhenAnyValue(x => x.IsCostCodeEnabled).Subscribe(obj =>
        {
            // When enabled, the selector gets the underline and sign_color like the other
            // selectors. When disabled, it gets no paint flags and grey text, so it no longer
            // reads as a link.
            SelectCostCodeTextView.PaintFlags = ViewModel.IsCostCodeEnabled ? PaintFlags.UnderlineText : 0;

            if (ViewModel.IsCostCodeEnabled)
            {
                SelectCostCodeTextView.SetTextColor(ContextCompat.GetColorStateList(Context!, Resource.Color.sign_color));
            }
            else
            {
                SelectCostCodeTextView.SetTextColor(ContextCompat.GetColorStateList(Context!, Resource.Color.grey));
            }
        }));

        // Two-way: flipping the switch writes ClockOutOn, and a view-model change moves the
        // switch.
        B(this.Bind(ViewModel, vm => vm.ClockOutOn, v => v.ClockOutSwitch.Checked));
        // The stop date and time rows are shown only while clock-out is on.
        B(this.OneWayBind(ViewModel, vm => vm.ClockOutOn, v => v.StopDateTimePanel.Visibility, null, new ValueConverters.BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        B(this.OneWayBind(ViewModel, vm => vm.CommentsLabel, v => v.CommentTextView.Text));
        // Two-way, so the typed comment text reaches the view model.
        B(this.Bind(ViewModel, vm => vm.CommentsText, v => v.CommentEditText.Text));

        // Enabled is bound both ways. The subscription below sets opacity from the same flag: true
        // gives Alpha 1, false gives 0.6.
        B(this.Bind(ViewModel, vm => vm.IsSaveEnabled, v => v.SaveButton.Enabled));
        B(ViewModel!.WhenAnyValue(x => x.IsSaveEnabled).Subscribe(status =>
        {
            SaveButton.Alpha = status ? 1f : 0.6f;
        }));

        //relaybinding
        B(this.BindCommand(ViewModel, vm => vm.ClockOutChangeCommand, v => v.ClockOutSwitch));
        // For save, this command binding runs alongside the keyboard-hiding Click handler added in
        // OnViewCreated.
        B(this.BindCommand(ViewModel, vm => vm.CancelButtonTapCommand, v => v.CancelButton));
        B(this.BindCommand(ViewModel, vm => vm.SaveButtonTapCommand, v => v.SaveButton));

        // A single WarningText drives the message and both warning icons, so the start and stop
        // rows are flagged together. The length converter picks Gone or Visible from the text's
        // length.
        B(this.OneWayBind(ViewModel, vm => vm.WarningText, v => v.WarningTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.WarningText, v => v.WarningTextView.Visibility, null, new ValueConverters.StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
        B(this.OneWayBind(ViewModel, vm => vm.WarningText, v => v.WarningStartImageView.Visibility, null, new ValueConverters.StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
        B(this.OneWayBind(ViewModel, vm => vm.WarningText, v => v.WarningStopImageView.Visibility, null, new ValueConverters.StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));

        // Error text follows the same pattern with its own views, so a warning and an error can be
        // visible at the same time.
        B(this.OneWayBind(ViewModel, vm => vm.ErrorText, v => v.ErrorTextView.Text));
        B(this.OneWayBind(ViewModel, vm => vm.ErrorText, v => v.ErrorTextView.Visibility, null, new ValueConverters.StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
        B(this.OneWayBind(ViewModel, vm => vm.ErrorText, v => v.ErrorStartImageView.Visibility, null, new ValueConverters.StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
        B(this.OneWayBind(ViewModel, vm => vm.ErrorText, v => v.ErrorStopImageView.Visibility, null, new ValueConverters.StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
    }

    /// <summary>
    /// Hides the soft keyboard for whichever view in the activity holds focus, then clears that
    /// focus. Nothing happens when no view is focused. Sender and arguments are ignored, which is
    /// why Save can call this with synthetic arguments.
    /// </summary>
    private void View_Touch(object sender, View.TouchEventArgs e)
    {
        View? clearTarget = Activity.CurrentFocus;

        if (clearTarget != null)
        {
            // The focused view's window token tells the input method which window's keyboard to
            // hide.
            InputMethodManager? inputManager = (InputMethodManager?)Activity.GetSystemService(Context.InputMethodService);
            inputManager!.HideSoftInputFromWindow(clearTarget.WindowToken, HideSoftInputFlags.None);

            clearTarget.ClearFocus();
        }
    }

    /// <summary>
    /// Android's DatePicker reports months from zero, so the DateTime is built with month + 1. For
    /// example, month 0 with dayOfMonth 15 becomes January 15 at midnight.
    /// </summary>
    public void OnDateSet(DatePicker? view, int year, int month, int dayOfMonth)
    {
        string tag = "tag";

        // Without a "tag" entry in Arguments, the callback returns and the picked date is not
        // forwarded.
        if (!Arguments!.ContainsKey(tag))
        {
            return;
        }

        Extras extras = Fabric.Services.Extras.Create(Constants.ExtraKeys.selectedDate, new DateTime(year, month + 1, dayOfMonth));

        // forwarding tag
        int tagValue = Arguments!.GetInt(tag);
        extras.Put(tag, tagValue);

        // The view model receives the selected date and the tag as JSON, reported as a dismissal
        // of Screen.DatePickerFragment.
        ViewModel!.ScreenDismissed(Screen.DatePickerFragment, extras.ToJson());
    }

    public void OnTimeSet(TimePicker? view, int hourOfDay, int minute)
    {
        string tag = "tag";

        if (!Arguments!.ContainsKey(tag))
        {
            return;
        }

        // Only the time of day is kept, carried on DateTime.MinValue. Picking 14:30 yields
        // 14:30:00 on DateTime.MinValue's date, stored under the same selectedDate key that dates
        // use.
        Extras extras = Fabric.Services.Extras.Create(Constants.ExtraKeys.selectedDate, DateTime.MinValue.AddHours(hourOfDay).AddMinutes(minute));

        // forwarding tag
        int tagValue = Arguments!.GetInt(tag);
        extras.Put(tag, tagValue);

        // Follows the same path as OnDateSet but reports Screen.TimePickerFragment, so time
        // results can be told apart from date results that share one key.
        ViewModel!.ScreenDismissed(Screen.TimePickerFragment, extras.ToJson());
    }

    /// <summary>
    /// Export exposes these overrides to Java under the given names. Each one only calls the base
    /// implementation.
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
    #endregion
}
