/*
 * Drives the Android time clock screen. It inflates the layout, gives the Go and Stop text views
 * colour-per-state backgrounds, and keeps the views in step with TimeClockViewModel through
 * ReactiveUI bindings and subscriptions. Tapping Go runs a short-circuit chain of permission
 * checks (exact alarms, basic location, background location). When a location check has to ask the
 * user, clock-in is put off and resumed in OnRequestPermissionsResult, keyed by request code.
 * Clock-out checks location permission only when preferences require it. Methods exported to Java
 * let native code push clock, sync, other-employee and meal break state into the view model.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Fabric.Core.Utils;
using Mobile.AndroidOS.Utils;
using ReactiveUI;
using Java.Interop;
using Fabric.ViewModels;
using Java.Util;
using Android.Widget;
using Mobile.AndroidOS.ValueConverters;
using Android.Content.PM;
using Permission = Android.Content.PM.Permission;
using System.Reactive.Linq;
using Android.App;
using System.Reactive.Concurrency;
using Fabric.Base;
using Fabric.Services;
using Mobile.AndroidOS.Utils.Interfaces;
using Mobile.AndroidOS.ValueConverters.Interfaces;
using Fabric.ViewModels.Interfaces;

namespace Mobile.AndroidOS.Views
{
    /// <summary>
    /// Registers this type under the given Java class name, so Java code can refer to it and call
    /// the [Export] methods below.
    /// </summary>
    [Android.Runtime.Register ("mobile.androidos.views.TimeClockFragment")]
    public class TimeClockFragment : BaseFragment<TimeClockViewModel>, ITimeClockFragment
    {
        /// <summary>
        /// RGB shades for the Go (green) and Stop (red) backgrounds, one each for the normal,
        /// pressed and disabled states. The three *Normal colours are also passed to the
        /// ClockStateToDrawableConverter in Bind.
        /// </summary>
        readonly Color GreenNormal = new Color(64, 180, 73);
        readonly Color GreenPressed = new Color(0, 105, 2);
        readonly Color GreenDisabled = new Color(162, 224, 169);
        readonly Color RedNormal = new Color(235, 32, 38);
        readonly Color RedPressed = new Color(127, 17, 0);
        readonly Color RedDisabled = new Color(235, 146, 150);
        readonly Color OrangeNormal = new Color(240, 144, 47);

        /// <summary>
        /// Request codes passed to RequestPermissions. OnRequestPermissionsResult compares against
        /// them to decide whether to resume clock-in or clock-out, so they must stay distinct from
        /// each other.
        /// </summary>
        const int PermissionLocationBasicOptionalClockIn = 2001;
        const int PermissionLocationBasicRequiredClockIn = 2002;
        const int PermissionLocationBasicRequiredClockOut = 2003;
        const int PermissionLocationBackgroundClockIn = 2004;

        /// <summary>
        /// State sets for the StateListDrawables built in CreateView. StateDisabled is the wildcard
        /// set, which matches any state.
        /// </summary>
        int[] StateNormal = { Android.Resource.Attribute.StateEnabled };
        int[] StatePressed = { Android.Resource.Attribute.StatePressed };
        int[] StateDisabled = StateSet.WildCard.ToArray();

        /// <summary>
        /// Stays null until OnCreateOptionsMenu runs, which is why SetIconForPositionMenuItem
        /// checks it before use.
        /// </summary>
        IMenuItem _positionMenuItem;
        /// <summary>
        /// Both services are resolved from the container in OnCreate, so they are null before
        /// OnCreate has run.
        /// </summary>
        INativeDataService _nativeDataService;
        IAppPrefsService _appPrefsService;

        /// <summary>
        /// Assigned once in CreateView. They are public with private setters so that binding
        /// expressions such as v =&gt; v.EmployeeNameTextView can reach them.
        /// </summary>
        public LinearLayout TopLayout { get; private set; }
        public View TimeStateBackgroundView { get; private set; }
        public TextView ClockStateTextView { get; private set; }
        public ImageView ClockStateImageView { get; private set; }
        public TextView EmployeeNameTextView { get; private set; }
        public TextView ElapsedTimeTextView { get; private set; }
        public ImageView DetailImageView { get; private set; }
        public FrameLayout DetailImageViewLayout { get; private set; }
        public LinearLayout TimeDetailsLayout { get; private set; }
        public TextView StartTimeTextView { get; private set; }
        public TextView LocTextView { get; private set; }
        public TextView CostCodeTextView { get; private set; }
        public TextView TimeTextView { get; private set; }
        public TextView DateTextView { get; private set; }
        public SizingTextView GoButtonTextView { get; private set; }
        public SizingTextView StopButtonTextView { get; private set; }
        public Button MealBreakButton { get; private set; }
        public RelativeLayout MealBreakLayout { get; private set; }
        public ImageButton StopOverrideImageButton { get; private set; }
        public TextView SyncNeededTextView { get; private set; }
        public TextView SyncUpdatedTextView { get; private set; }
        public RelativeLayout OthersClockedInStateLayout { get; private set; }
        public ImageButton OthersClockedInStateImageButton { get; private set; }
        public TextView OthersClockedInStateTitleTextView { get; private set; }
        public TextView OthersClockedInStateSubtitleTextView { get; private set; }
        public View OthersClockedInStateLeftSpacer { get; private set; }
        public TextView DefaultCostCodeTextView { get; private set; }
        public TextView DefaultLocationTextView { get; private set; }
        public View DefaultsSpacerView { get; private set; }
        
        /// <summary>
        /// Setting HasOptionsMenu makes the host call OnCreateOptionsMenu for this fragment. The
        /// services fetched here are needed by the click handlers and the permission checks.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            _nativeDataService = Ioc.Container.GetService<INativeDataService>();
            _appPrefsService = Ioc.Container.GetService<IAppPrefsService>();
        }
        
        /// <summary>
        /// Looks up every view by id and stores it in a property. It then styles the Go and Stop
        /// buttons and attaches their click handlers. The layout is inflated with attachToRoot
        /// false, and the root view is returned to the base class.
        /// </summary>
        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            var v = inflater.Inflate(Resource.Layout.TimeClockFragmentLayout, container, false);

            this.TopLayout = v.FindViewById<LinearLayout> (Resource.Id.timeClockTopLayout);
            this.TimeDetailsLayout = v.FindViewById<LinearLayout> (Resource.Id.timeDetailsLayout);
            this.TimeStateBackgroundView = v.FindViewById<View> (Resource.Id.timeStateBackgroundView);
            this.ClockStateTextView = v.FindViewById<TextView> (Resource.Id.clockStateTextView);
            this.EmployeeNameTextView = v.FindViewById<TextView> (Resource.Id.employeeNameTextView);
            this.ElapsedTimeTextView = v.FindViewById<TextView> (Resource.Id.elapsedTimeTextView);
            this.ClockStateImageView = v.FindViewById<ImageView> (Resource.Id.clockStateImageView);
            this.DetailImageView = v.FindViewById<ImageView> (Resource.Id.detailImageView);
            this.DetailImageViewLayout = v.FindViewById<FrameLayout> (Resource.Id.detailImageViewLayout);
            this.OthersClockedInStateLayout = v.FindViewById<RelativeLayout> (Resource.Id.othersClockedInStateLayout);
            this.OthersClockedInStateImageButton = v.FindViewById<ImageButton> (Resource.Id.othersClockedInStateImageButton);
            this.OthersClockedInStateTitleTextView = v.FindViewById<TextView> (Resource.Id.othersClockedInStateTitleTextView);
            this.OthersClockedInStateLeftSpacer = v.FindViewById<View> (Resource.Id.othersClockedInStateLeftSpacer);
            this.OthersClockedInStateSubtitleTextView = v.FindViewById<TextView> (Resource.Id.othersClockedInStateSubtitleTextView);
            this.StartTimeTextView = v.FindViewById<TextView> (Resource.Id.startTimeTextView);
            this.LocTextView = v.FindViewById<TextView> (Resource.Id.locTextView);
            this.CostCodeTextView = v.FindViewById<TextView> (Resource.Id.costCodeTextView);
            this.TimeTextView = v.FindViewById<TextView> (Resource.Id.timeTextView);
            this.DateTextView = v.FindViewById<TextView> (Resource.Id.dateTextView);
            this.GoButtonTextView = v.FindViewById<SizingTextView> (Resource.Id.goTextView);
            this.StopButtonTextView = v.FindViewById<SizingTextView> (Resource.Id.stopTextView);
            this.MealBreakButton = v.FindViewById<Button> (Resource.Id.mealBreakButton);
            this.MealBreakLayout = v.FindViewById<RelativeLayout> (Resource.Id.mealBreakLayout);
            this.StopOverrideImageButton = v.FindViewById<ImageButton> (Resource.Id.stopOverrideImageButton);
            this.SyncNeededTextView = v.FindViewById<TextView> (Resource.Id.syncNeededTextView);
            this.SyncUpdatedTextView = v.FindViewById<TextView> (Resource.Id.syncUpdatedTextView);
            this.DefaultCostCodeTextView = v.FindViewById<TextView> (Resource.Id.defaultCostCodeTextView);
            this.DefaultLocationTextView = v.FindViewById<TextView> (Resource.Id.defaultLocationTextView);
            this.DefaultsSpacerView = v.FindViewById<View> (Resource.Id.defaultsSpacerView);

            // Both buttons get the same sizing string, the longer of the two labels, so their text
            // sizes come out equal. For example, with an 8-character Go label and a 10-character
            // Stop label, both size against the 10-character one. The labels are read from the
            // view model only here, at view creation.
            this.GoButtonTextView.SizingString = this.StopButtonTextView.SizingString = EnumerableExtensions.MaxBy(
                Arr.Array(this.ViewModel.GoButtonText, this.ViewModel.StopButtonText),
                s => s.Length);
            
            // StateListDrawable uses the first added state set that matches the view's current
            // state. Pressed therefore has to come before enabled, and the wildcard (disabled)
            // entry has to come last. If it came first, it would match every state.
            var sld1 = new StateListDrawable();
            sld1.AddState(StatePressed, new StopGoDrawable(1, GreenPressed));
            sld1.AddState(StateNormal, new StopGoDrawable(1, GreenNormal));
            sld1.AddState(StateDisabled, new StopGoDrawable(1, GreenDisabled));
            this.GoButtonTextView.Background = sld1;
            // Text views are not clickable by default. Without this, they would neither get the
            // Click events below nor show the pressed shade.
            this.GoButtonTextView.Clickable = true;

            var sld2 = new StateListDrawable();
            sld2.AddState(StatePressed, new StopGoDrawable(2, RedPressed));
            sld2.AddState(StateNormal, new StopGoDrawable(2, RedNormal));
            sld2.AddState(StateDisabled, new StopGoDrawable(2, RedDisabled));
            this.StopButtonTextView.Background = sld2;
            this.StopButtonTextView.Clickable = true;

            // Fixed opaque dark grey filter on the override button image. Bind later also applies
            // a tint to its drawable.
            this.StopOverrideImageButton.SetColorFilter(Color.Argb(255, 64, 64, 64));
            // Tints the meal break button background from a colour state list, so its colour
            // follows the button's enabled and pressed state.
            AndroidX.Core.View.ViewCompat.SetBackgroundTintList(this.MealBreakButton, ContextCompat.GetColorStateList(Context, Resource.Drawable.drawable_button_tint_light));
            
            // Go and Stop use plain Click handlers rather than BindCommand, because each one
            // checks permissions before deciding whether to run its command.
            this.GoButtonTextView.Click += GoButtonTextViewClick;
            this.StopButtonTextView.Click += StopButtonTextViewClick;
            
            return v;
        }

        /// <summary>
        /// Sets up all view-model-to-view bindings, plus the subscriptions that need custom view
        /// code. The first group is plain text and visibility bindings for the header.
        /// </summary>
        protected override void Bind()
        {
            base.Bind ();

            // One way bindings
            B(this.OneWayBind (this.ViewModel, vm => vm.EmployeeName, v => v.EmployeeNameTextView.Text));
            // The converter receives a pattern for a trailing run of digits followed by 's' and a
            // 0.8 relative size span. For a value like "1h 5m 30s", the part it targets is "30s".
            B(this.OneWayBind (this.ViewModel, vm => vm.ElapsedTimeText, v => v.ElapsedTimeTextView.TextFormatted, vmToViewConverterOverride: new RegexSuffixSpanConverter(@"\d+s$", new RelativeSizeSpan(0.8f))));
            // ClockState picks the header background, using the same green, red and orange shades
            // defined at the top of the class.
            B(this.OneWayBind (this.ViewModel, vm => vm.ClockState, v => v.TimeStateBackgroundView.Background, vmToViewConverterOverride: new ClockStateToDrawableConverter(true, GreenNormal, RedNormal, OrangeNormal)));
            // Each of these visibility bindings builds its converter with Gone first and Visible
            // second.
            B(this.OneWayBind (this.ViewModel, vm => vm.IsClockedInStateVisible, v => v.TimeStateBackgroundView.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            // The elapsed time text and the disclosure arrow container both follow
            // IsElapsedTimeVisible, so they show and hide together.
            B(this.OneWayBind (this.ViewModel, vm => vm.IsElapsedTimeVisible, v => v.ElapsedTimeTextView.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind (this.ViewModel, vm => vm.IsElapsedTimeVisible, v => v.DetailImageViewLayout.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            // Text values for the header and the expandable details panel.
            B(this.OneWayBind (this.ViewModel, vm => vm.ClockedInStateText, v => v.ClockStateTextView.Text));
            B(this.OneWayBind (this.ViewModel, vm => vm.StartTimeText, v => v.StartTimeTextView.Text));
            B(this.OneWayBind (this.ViewModel, vm => vm.LocationText, v => v.LocTextView.Text));
            B(this.OneWayBind (this.ViewModel, vm => vm.CostCodeText, v => v.CostCodeTextView.Text));
            
            // Command bindings
            B(this.BindCommand (this.ViewModel, vm => vm.ToggleTimeDetailsCommand, v => v.TopLayout, "Click"));
            
            // View bindings (see method implementation for mapping details)
            B(this.ViewModel.WhenAnyValue (vm => vm.PositionIcon).Subscribe (SetIconForPositionMenuItem));
            B(this.ViewModel.WhenAnyValue (vm => vm.ClockedInDetailState).Subscribe (HeaderDisclosureChange));
            // The lambda ignores its argument and reads ViewModel.ClockState directly. It swaps
            // the small state icon next to the clock state text.
            B(this.ViewModel.WhenAnyValue (vm => vm.ClockState).Subscribe (obj =>
            {
                // ClockedIn uses the green dot, ClockedOut the grey outline dot, and every other
                // state falls back to the orange dot.
                var imageResource = ViewModel.ClockState switch
                {
                    ClockState.ClockedIn => Resource.Drawable.ic_soild_green_dot,
                    ClockState.ClockedOut => Resource.Drawable.ic_outline_grey_dot,
                    _ => Resource.Drawable.ic_soild_orange_dot,
                };
                // The drawable is loaded through the Activity, so this needs the fragment to be
                // attached.
                this.ClockStateImageView.SetImageDrawable(ContextCompat.GetDrawable(this.Activity, imageResource));
                // Wrap and Mutate give this ImageView its own drawable state, so the white tint
                // does not carry over to other users of the same resource.
                DrawableCompat.SetTint(DrawableCompat.Wrap(this.ClockStateImageView.Drawable).Mutate(),
                    ContextCompat.GetColor(this.Context, global::Android.Resource.Color.White));
            }));
            // The current time and date are shown in their own text views. The time goes through a
            // converter into a formatted (spannable) string.
            B(this.OneWayBind (this.ViewModel, vm => vm.CurrentTimeText, v => v.TimeTextView.TextFormatted, vmToViewConverterOverride: new TimeStringToSpannableString()));
            B(this.OneWayBind (this.ViewModel, vm => vm.CurrentDateText, v => v.DateTextView.Text));
            // Button labels update live. The sizing string set in CreateView does not.
            B(this.OneWayBind (this.ViewModel, vm => vm.GoButtonText, v => v.GoButtonTextView.Text));
            B(this.OneWayBind (this.ViewModel, vm => vm.StopButtonText, v => v.StopButtonTextView.Text));
            // Enabled state here is what makes the StateListDrawables show the normal or the
            // disabled shade.
            B(this.OneWayBind (this.ViewModel, vm => vm.IsGoEnabled, v => v.GoButtonTextView.Enabled));
            B(this.OneWayBind (this.ViewModel, vm => vm.IsStopEnabled, v => v.StopButtonTextView.Enabled));
            // The override button is shown only when IsStopOverrideVisible is true. A tap on it
            // runs ClockOutOverrideCommand directly, with no permission check.
            B(this.OneWayBind (this.ViewModel, vm => vm.IsStopOverrideVisible, v => v.StopOverrideImageButton.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.BindCommand (this.ViewModel, vm => vm.ClockOutOverrideCommand, v => v.StopOverrideImageButton));
            
            // Tints the override button drawable once, at bind time, using the dark button tint
            // colour.
            DrawableCompat.SetTint(
                DrawableCompat.Wrap(StopOverrideImageButton.Drawable).Mutate(),
                ContextCompat.GetColor(Context, Resource.Color.drawable_button_tint_dark)); 
            
            // Meal break button: its command, label and enabled state, plus visibility of its
            // whole surrounding layout.
            B(this.BindCommand (this.ViewModel, vm => vm.MealBreakCommand, v => v.MealBreakButton));
            B(this.OneWayBind (this.ViewModel, vm => vm.MealBreakButtonText, v => v.MealBreakButton.Text));
            B(this.OneWayBind (this.ViewModel, vm => vm.IsMealBreakButtonEnabled, v => v.MealBreakButton.Enabled));
            B(this.OneWayBind (this.ViewModel, vm => vm.IsMealBreakButtonVisible, v => v.MealBreakLayout.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            
            // Makes part of the sync-needed text clickable via the BindClickableSpan extension. It
            // passes the full text, the localized sync word, and SyncCommand as the action.
            this.SyncNeededTextView.BindClickableSpan (
                this.ViewModel.SyncNeededText,
                this.ViewModel.LocalizedSyncWord,
                this.ViewModel.SyncCommand);
            
            // The sync notice appears only while IsSyncNeeded is true. The last-sync text is
            // always bound.
            B(this.OneWayBind (this.ViewModel, vm => vm.IsSyncNeeded, v => v.SyncNeededTextView.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind (this.ViewModel, vm => vm.LastSyncDateText, v => v.SyncUpdatedTextView.Text));
            
            // Others clocked in
            B(this.OneWayBind (this.ViewModel, vm => vm.IsOthersBarVisible, v => v.OthersClockedInStateLayout.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            // Title and subtitle for the bar about other clocked-in employees. The bar itself
            // follows IsOthersBarVisible.
            B(this.OneWayBind (this.ViewModel, vm => vm.OthersClockedInTitle, v => v.OthersClockedInStateTitleTextView.Text));
            B(this.OneWayBind (this.ViewModel, vm => vm.OthersClockedInSubtitle, v => v.OthersClockedInStateSubtitleTextView.Text));
            // The subtitle's length also drives the visibility of the subtitle, the drill-down
            // image button and the left spacer. With an empty subtitle all three are hidden, so
            // the list screen command cannot be reached.
            B(this.OneWayBind (this.ViewModel, vm => vm.OthersClockedInSubtitle, v => v.OthersClockedInStateSubtitleTextView.Visibility, vmToViewConverterOverride: new StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind (this.ViewModel, vm => vm.OthersClockedInSubtitle, v => v.OthersClockedInStateImageButton.Visibility, vmToViewConverterOverride: new StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind (this.ViewModel, vm => vm.OthersClockedInSubtitle, v => v.OthersClockedInStateLeftSpacer.Visibility, vmToViewConverterOverride: new StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            // The image button opens the list of other clocked-in employees.
            B(this.BindCommand (this.ViewModel, vm => vm.ShowClockedInListScreenCommand, v => v.OthersClockedInStateImageButton));
            
            // Defaults
            B(this.OneWayBind (this.ViewModel, vm => vm.DefaultCostCodeText, v => v.DefaultCostCodeTextView.Text));
            // Each default text hides itself when its string is empty. The spacer between them
            // follows IsDefaultSet separately.
            B(this.OneWayBind (this.ViewModel, vm => vm.DefaultCostCodeText, v => v.DefaultCostCodeTextView.Visibility, vmToViewConverterOverride: new StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind (this.ViewModel, vm => vm.DefaultLocationText, v => v.DefaultLocationTextView.Text));
            B(this.OneWayBind (this.ViewModel, vm => vm.DefaultLocationText, v => v.DefaultLocationTextView.Visibility, vmToViewConverterOverride: new StringLengthToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind (this.ViewModel, vm => vm.IsDefaultSet, v => v.DefaultsSpacerView.Visibility, vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
        }
        
        /// <summary>
        /// Rebuilds the menu from scratch: Clear drops any earlier items, then the position item
        /// (order 0) and the refresh item (order 1) are added, both without titles.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            menu.Clear();

            this._positionMenuItem = menu.Add(0, Resource.Id.action_position, 0, (Java.Lang.ICharSequence)null);
            this._positionMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
            // The PositionIcon subscription may already have fired while _positionMenuItem was
            // null. Setting the icon here makes sure the new item shows the current value.
            this.SetIconForPositionMenuItem(this.ViewModel.PositionIcon);
            
            var refreshMenuItem = menu.Add(0, Resource.Id.action_refresh, 1, (Java.Lang.ICharSequence)null);
            // The sync icon is tinted with the default foreground colour to match the position
            // icon.
            var drawable = Context.GetDrawableOfColor(Resource.Drawable.ic_sync, new Color(ContextCompat.GetColor(Context, Resource.Color.foregroundDefault)));
            refreshMenuItem.SetIcon(drawable);
            refreshMenuItem.SetShowAsAction(ShowAsAction.IfRoom);
        }

        /// <summary>
        /// Position opens the current-position screen; refresh runs SyncCommand. Every item,
        /// including these two, is still passed on to the base implementation, and its result is
        /// returned.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_position)
            {
                this.ViewModel.ShowCurrentPositionScreenCommand.Execute(null);
            }
            else if (item.ItemId == Resource.Id.action_refresh)
            {
                this.ViewModel.SyncCommand.Execute(null);
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits in this order: alarm, basic location, background
        /// location. A location check that returns false has already shown a dialog or asked for
        /// permissions, and clock-in resumes later in OnRequestPermissionsResult. A false from the
        /// alarm check does not resume clock-in. The next tap on Go passes that check, because the
        /// prompt flag is now set.
        /// </summary>
        void GoButtonTextViewClick(object sender, EventArgs e)
        {
            if (CheckAlarmPermissions() && CheckBasicLocationPermissions() && CheckBackgroundLocationPermissions())
            {
                this.ViewModel.ClockInCommand.Execute (null);
            }
        }
        /// <summary>
        /// Location is checked only when RequireLocationServices is set. Without that setting,
        /// clock-out runs even with no location permission.
        /// </summary>
        void StopButtonTextViewClick(object sender, EventArgs e)
        {
            // Both fine and coarse location must be granted for AllPermissionsGranted to pass.
            var permissions = new[] {
                global::Android.Manifest.Permission.AccessFineLocation,
                global::Android.Manifest.Permission.AccessCoarseLocation
            };
            
            // If our location is required for clock out, and they don't have permissions to turn on location services
            // give them a blocking dialog to turn on current location permissions
            if (this._appPrefsService.RequireLocationServices && !AllPermissionsGranted(permissions))
            {
                // Tapping OK asks for the permissions with the clock-out request code.
                // OnRequestPermissionsResult runs ClockOutCommand only if every result is granted.
                // Dismissing the dialog in another way requests nothing.
                var alertDialog = new AlertDialog.Builder(Context).Create();
                alertDialog.SetTitle("Permission required");
                alertDialog.SetMessage("MitaTo collects location data to enable clocking in and out.");
                alertDialog.SetButton("OK", delegate
                {
                    RequestPermissions(permissions, PermissionLocationBasicRequiredClockOut);
                });
                alertDialog.Show();
                return;
            }

            this.ViewModel.ClockOutCommand.Execute(null);
        }

        /// <summary>
        /// Check to see if we have basic (fine and coarse) location permission, prompt if not
        /// </summary>
        bool CheckBasicLocationPermissions()
        {
            // Returns true only when fine and coarse location are both granted already. In every
            // other case it shows a dialog or requests the permissions, then returns false, and
            // the result handler decides whether clock-in continues.
            LogHost.Default.Info("TCFR:CheckBasicLocationPermissions");
            
            var permissions = new[] {
                global::Android.Manifest.Permission.AccessFineLocation,
                global::Android.Manifest.Permission.AccessCoarseLocation
            };
            
            if (AllPermissionsGranted(permissions))
                return true;
            
            var msg = "MitaTo collects location data to enable clocking in and out.";
            
            // Optional path: the request uses the optional code, and clock-in later continues
            // whether the user grants or denies.
            if (!_appPrefsService.RequireLocationServices)
            {
                LogHost.Default.Info("TCFR:CBLP:NoReq");
                // The explanatory dialog is shown when Android asks for a rationale, or the first
                // time ever, tracked in a persisted preference flag. Otherwise the permissions are
                // requested straight away.
                if (ShouldShowRequestPermissionsRationale(permissions) || !_appPrefsService.DidPromptForPermissionLocationBasic)
                {
                    // The flag is set before the dialog is shown, so a later attempt without a
                    // rationale skips the dialog.
                    _appPrefsService.DidPromptForPermissionLocationBasic = true;
                    var alertDialog = new AlertDialog.Builder(Context).Create();
                    alertDialog.SetTitle("Permission requested");
                    alertDialog.SetMessage(msg);
                    alertDialog.SetButton("OK", delegate
                    {
                        RequestPermissions(permissions, PermissionLocationBasicOptionalClockIn);
                    });
                    alertDialog.Show();
                }
                else
                {
                    RequestPermissions(permissions, PermissionLocationBasicOptionalClockIn);
                }
                
            }
            else
            {
                // Required path: the dialog is shown every time, and the required code only
                // resumes clock-in if the permissions are granted.
                LogHost.Default.Info("TCFR:CBLP:Req");
                var alertDialog = new AlertDialog.Builder(Context).Create();
                alertDialog.SetTitle("Permission required");
                alertDialog.SetMessage(msg);
                alertDialog.SetButton("OK", delegate
                {
                    RequestPermissions(permissions, PermissionLocationBasicRequiredClockIn);
                });
                alertDialog.Show();

            }
            
            return false;
        }

        /// <summary>
        /// Check to see if we have background location permission, prompt if not
        /// </summary>
        bool CheckBackgroundLocationPermissions()
        {
            // Returns true, letting clock-in go ahead, in three cases: the native data service
            // reports the feature off, basic location is not granted, or background location is
            // already granted. Otherwise it prompts or requests, and returns false.
            LogHost.Default.Info("TCFR:CheckBackgroundLocationPermissions");
            if (!_nativeDataService.IsGeoTrakkerEnabled())
                return true;
            
            var basicPermissions = new[] {
                global::Android.Manifest.Permission.AccessFineLocation,
                global::Android.Manifest.Permission.AccessCoarseLocation
            };
            // Background location cannot usefully be asked for without basic location. This is
            // also the path taken after the optional basic request is denied: code 2001, then this
            // method returns true, then ClockInCommand runs.
            if (!AllPermissionsGranted(basicPermissions))
                return true;
            
            var permissions = new[] {
                global::Android.Manifest.Permission.AccessBackgroundLocation
            };
            
            if (AllPermissionsGranted(permissions))
                return true;
            
            var msg = "MitaTo uses your location to enable GeoTrakker when you are clocked in, whether the app is closed or running in the background.";
            
            // Same rule as the basic check: the dialog is shown on a rationale or the first time
            // (persisted flag), otherwise the permission is requested directly.
            if (ShouldShowRequestPermissionsRationale(permissions) || !_appPrefsService.DidPromptForPermissionLocationBackground)
            {
                _appPrefsService.DidPromptForPermissionLocationBackground = true;
                var alertDialog = new AlertDialog.Builder(Context).Create();
                alertDialog.SetTitle("Permission requested");
                alertDialog.SetMessage(msg);
                alertDialog.SetButton("OK", delegate
                {
                    RequestPermissions(permissions, PermissionLocationBackgroundClockIn);
                });
                alertDialog.Show();
            }
            else
            {
                RequestPermissions(permissions, PermissionLocationBackgroundClockIn);
            }
            // Clock-in resumes under PermissionLocationBackgroundClockIn whatever the user chose.
            return false;
        }

        /// <summary>
        /// Check to see if we have alarm permissions, give an option to prompt
        /// </summary>
        bool CheckAlarmPermissions()
        {
            // Asks about exact alarms only for users with a meal policy whose alarm manager cannot
            // schedule exact alarms. It asks once at most, ever.
            LogHost.Default.Info("TCFR:CheckAlarmPermissions");
            if (!_nativeDataService.UserHasMealPolicy())
                return true;
            
            var alarmManager = (AlarmManager)Context.GetSystemService(Context.AlarmService);
            if (alarmManager.CanScheduleExactAlarms())
                return true;

            // Once the user has been prompted, this returns true even if exact alarms are still
            // not allowed, so clock-in is never blocked twice.
            if (_appPrefsService.DidPromptForPermissionAlarm)
                return true;
            
            _appPrefsService.DidPromptForPermissionAlarm = true;
            
            var alertDialog = new AlertDialog.Builder(Context).Create();
            alertDialog.SetTitle("Permission requested");
            alertDialog.SetMessage("MitaTo needs to set alarms to enable meal break reminders");
            // Settings opens the system screen for allowing exact alarms, and Deny closes the
            // dialog. No request code is involved, so neither choice resumes clock-in by itself.
            alertDialog.SetButton("Settings", delegate
            {
                StartActivity(new Intent("android.settings.REQUEST_SCHEDULE_EXACT_ALARM"));
            });
            alertDialog.SetButton2("Deny", delegate
            {
                // no op
            });
            alertDialog.Show();
            return false;
        }
        
        /// <summary>
        /// Resumes the action the permission prompt interrupted. The four request codes differ, so
        /// at most one branch runs per call.
        /// </summary>
        public override void OnRequestPermissionsResult (int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult (requestCode, permissions, grantResults);
            LogHost.Default.Info($"TCFR:ReqPermRes:{requestCode}:{string.Join(',', permissions)}:{string.Join(',', grantResults)}");

            // Optional basic location: clock-in goes on to the background check whether the user
            // granted or denied.
            if (requestCode == PermissionLocationBasicOptionalClockIn)
            {
                if (CheckBackgroundLocationPermissions())
                    this.ViewModel.ClockInCommand.Execute(null);
            }

            // Required basic location: clock-in goes on only if every result is granted.
            if (requestCode == PermissionLocationBasicRequiredClockIn && IsPermissionResultGranted(grantResults))
            {
                if (CheckBackgroundLocationPermissions())
                    this.ViewModel.ClockInCommand.Execute(null);
            }

            // Background location: clock-in goes ahead whatever was granted.
            if (requestCode == PermissionLocationBackgroundClockIn)
                this.ViewModel.ClockInCommand.Execute(null);

            // Clock-out goes ahead only if every requested permission was granted.
            if (requestCode == PermissionLocationBasicRequiredClockOut && IsPermissionResultGranted(grantResults))
                this.ViewModel.ClockOutCommand.Execute(null);
        }
        
        /// <summary>
        /// Goes through the permissions and returns false at the first one whose self-check result
        /// is Denied. An empty array gives true.
        /// </summary>
        public bool AllPermissionsGranted(string[] permissions)
        {
            foreach (var permission in permissions)
            {
                if (ContextCompat.CheckSelfPermission(Context, permission) == Permission.Denied)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any permission needs a rationale, using the hosting Activity. An
        /// empty array gives false.
        /// </summary>
        public bool ShouldShowRequestPermissionsRationale(string[] permissions)
        {
            foreach (var permission in permissions)
            {
                if (AndroidX.Core.App.ActivityCompat.ShouldShowRequestPermissionRationale(Activity, permission))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false at the first result that is not Granted. An empty array gives true.
        /// </summary>
        static bool IsPermissionResultGranted(Permission[] grantResults)
        {
            foreach (var grantResult in grantResults)
            {
                if (grantResult != Permission.Granted)
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// Does nothing before the menu exists. Database, GPS and LocationN each map to a clock
        /// icon. Any other value falls through to resource id 0, which is passed on unchanged to
        /// GetDrawableOfColor.
        /// </summary>
        private void SetIconForPositionMenuItem(PositionIcon state)
        {
            if (this._positionMenuItem != null)
            {
                var imageResource = state switch
                {
                    PositionIcon.Database => Resource.Drawable.clock_db24,
                    PositionIcon.outline_gps_fixed_24 => Resource.Drawable.clock_gps,
                    PositionIcon.LocationN => Resource.Drawable.clock_loc,
                    _ => 0,
                };
                this._positionMenuItem.SetIcon(Context.GetDrawableOfColor(imageResource, new Color(ContextCompat.GetColor(Context, Resource.Color.foregroundDefault))));
            }
        }
        
        /// <summary>
        /// TapToExpandDetails means the panel should be put away: the arrow rotates left 180° and
        /// the panel slides out. TapToHideDetails rotates the arrow right and slides the panel in.
        /// Every other state (animating, showing, hidden) is ignored.
        /// </summary>
        private void HeaderDisclosureChange(ClockedInDetailState panelState)
        {
            switch(panelState)
            {
                case ClockedInDetailState.TapToExpandDetails:
                    AnimationUtility.AnimateRotateLeft(this.DetailImageView, 180, this.DetailImageView.Width, this.DetailImageView.Height);
                    HideDetailsPanel();
                    break;
                case ClockedInDetailState.TapToHideDetails:
                    AnimationUtility.AnimateRotateRight(this.DetailImageView, 180, this.DetailImageView.Width, this.DetailImageView.Height);
                    ShowDetailsPanel();
                    break;
            }
        }
        
        /// <summary>
        /// Runs only while the state is still TapToHideDetails. It sets AnimatingDetailsIn before
        /// starting, then DetailsPanelShowing when the animation ends.
        /// </summary>
        private void ShowDetailsPanel()
        {
            if (this.ViewModel.ClockedInDetailState != ClockedInDetailState.TapToHideDetails)
                return;

            this.ViewModel.ClockedInDetailState = ClockedInDetailState.AnimatingDetailsIn;
            this.TimeDetailsLayout.Visibility = ViewStates.Visible;
            // Slides vertically from minus the panel height to the top layout's height. For
            // example, with a 200 px panel and a 120 px top layout, it moves from −200 to 120 over
            // 250 ms. FillAfter holds the end position, because a view animation does not move the
            // view's layout.
            var anim = new TranslateAnimation (Dimension.Absolute, 0, Dimension.Absolute, 0, Dimension.Absolute, -this.TimeDetailsLayout.Height,
                Dimension.Absolute, this.TopLayout.Height);
            anim.Duration = 250;
            anim.FillAfter = true;
            anim.AnimationEnd += (s, e) =>
            {
                this.ViewModel.ClockedInDetailState = ClockedInDetailState.DetailsPanelShowing;
            };
            this.TimeDetailsLayout.StartAnimation(anim);
        }

        /// <summary>
        /// Mirror of ShowDetailsPanel. It runs only from TapToExpandDetails, goes through
        /// AnimatingDetailsBack, and ends at DetailsPanelHidden.
        /// </summary>
        private void HideDetailsPanel()
        {
            if (this.ViewModel.ClockedInDetailState != ClockedInDetailState.TapToExpandDetails)
                return;
            
            this.ViewModel.ClockedInDetailState = ClockedInDetailState.AnimatingDetailsBack;
            // The panel stays Visible after hiding. FillAfter keeps it translated up by its own
            // height rather than collapsing it.
            this.TimeDetailsLayout.Visibility = ViewStates.Visible;
            var anim = new TranslateAnimation (Dimension.Absolute, 0, Dimension.Absolute, 0, Dimension.Absolute, this.TopLayout.Height,
                Dimension.Absolute, -this.TimeDetailsLayout.Height);
            anim.Duration = 250;
            anim.FillAfter = true;
            anim.AnimationEnd += (s, e) =>
            {
                this.ViewModel.ClockedInDetailState = ClockedInDetailState.DetailsPanelHidden;
            };
            this.TimeDetailsLayout.StartAnimation(anim);
        }
        
        // Java methods
        
        [Export("viewModelId")]
        public override string ViewModelId()
        {
            // Overridden so that the Export attribute exposes it to Java under this name. The
            // result comes from the base class.
            return base.ViewModelId();
        }
        
        [Export("screenDismissed")]
        public override void ScreenDismissed(string screen, string extras)
        {
            // Exposed to Java as screenDismissed; it forwards to the base implementation.
            base.ScreenDismissed(screen, extras);
        }
        
        [Export("backPressed")]
        public override bool BackPressed()
        {
            // Exposed to Java as backPressed; the base implementation decides whether the press
            // was handled.
            return base.BackPressed();
        }

        [Export("setClockedInState")]
        public void SetClockedInState(string clockState, Date touchDate, string locationDescription, string costCodeDescription, string locationId)
        {
            // clockState must exactly match a ClockState member name, or Enum.Parse throws. A null
            // locationId becomes Guid.Empty. A non-null id that is not a valid Guid makes
            // Guid.Parse throw.
            LogHost.Default.Debug($"TCFR:setCIS:{clockState}:{touchDate}");
            Guid locationGuid = locationId == null ? Guid.Empty : Guid.Parse(locationId);
            ViewModel.UpdateClockedInState(Enum.Parse<ClockState>(clockState), touchDate.ToDateTime(), locationDescription, costCodeDescription, locationGuid);
        }

        [Export("setSyncState")]
        public void SetSyncState(bool isSyncNeeded, Date lastSyncDate)
        {
            // Converts the Java Date with the ToDateTime extension before handing the sync state
            // to the view model.
            ViewModel.SetSyncState(isSyncNeeded, lastSyncDate.ToDateTime());
        }

        [Export("setClockedInStateForOthers")]
        public void SetClockedInStateForOthers(int employeeCount, int locationCount, int costCodeCount)
        {
            // Passes the other-employee counts on to the view model unchanged.
            ViewModel.SetClockedInStateForOthers(employeeCount, locationCount, costCodeCount);
        }

        [Export("setMealPolicySettings")]
        public void SetMealBreakInfo(Com.Mitato.Mobile.Dotnet.MealBreakInfo info)
        {
            // Exported as setMealPolicySettings. A null info reaches the view model as null.
            MealBreakInfo miInfo = null;

            if (info != null)
            {
                // Copies each field from the Java object. Null guid strings become Guid.Empty, and
                // a null equipment list becomes an empty list. Malformed guid strings make
                // Guid.Parse throw.
                miInfo = new MealBreakInfo
                {
                    PriorLocationGuid = info.PriorLocationGuid == null ? Guid.Empty : Guid.Parse(info.PriorLocationGuid),
                    PriorCostCodeGuid = info.PriorCostCodeGuid == null ? Guid.Empty : Guid.Parse(info.PriorCostCodeGuid),
                    PriorEquipmentGuids = info.PriorEquipmentGuids == null ? new List<Guid>() : ParseStringArrayToGuidArray(info.PriorEquipmentGuids),
                    ClockInEarlyBehavior = info.ClockInEarlyBehavior,
                    ClockInEarlyMessage = info.ClockInEarlyMessage,
                    MealBreakDuration = info.MealBreakDuration,
                    MealBreakTimeWorkedMinimum = info.MealBreakTimeWorkedMinimum,
                    NotifyBeforeBreak = info.NotifyBeforeBreak,
                    NotifyBeforeBreakEnd = info.NotifyBeforeBreakEnd,
                    NotifyBeforeBreakEndTime = info.NotifyBeforeBreakEndTime,
                    NotifyBeforeBreakTime = info.NotifyBeforeBreakTime,
                    SpecifyMealBreakDuration =  info.SpecifyMealBreakDuration,
                };
            }

            ViewModel.SetMealBreakInfo(miInfo);
        }

        /// <summary>
        /// Parses each string in order into a List&lt;Guid&gt;. An empty input gives an empty list,
        /// and any null or malformed element makes Guid.Parse throw.
        /// </summary>
        List<Guid> ParseStringArrayToGuidArray(IList<string> guids)
        {
            var list = new List<Guid>();

            foreach (var guidString in guids)
            {
                list.Add(Guid.Parse(guidString));
            }

            return list;
        }
    }
}
