/*
 * Renders a time clock page with the current time and date, clock-in and clock-out buttons, a meal
 * break button and a card that describes the employee's current clock state. On initialization it
 * fills the labels and asks the remote provider for the employee's latest time record. It then
 * starts two repeating timers: one refreshes the time labels every second and the other re-fetches
 * the state every four hours. RetrieveClockedInState turns the remote record into a ClockState and
 * passes it to UpdateClockedInState, which applies only records newer than the last one seen and
 * sets the card texts that the render methods read. The render tree is written by hand, so every
 * element carries the scope attribute and each helper writes into its own region.
 */
namespace Fabric.Blazor.UI.Pages.TimeClock;

using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;

using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.EmployeeState;
using Fabric.Services.Extensions;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.ViewModels;
using Fabric.ViewModels.TimeClock;
using Fabric.ViewModels.Utils;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

using Timer = System.Timers.Timer;

[Route("/timeclock")]
public class TimeClock : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute to every element built below so that the page's scoped style
    /// rules match them; an element built without it loses those styles.
    /// </summary>
    private const string ScopeAttribute = "b-ilrzrdkzi0";

    /// <summary>
    /// Starts as Out until a fetched record is applied; it decides the card header layout, the
    /// status icon and whether elapsed time is computed.
    /// </summary>
    public ClockState CurrentClockState { get; set; } = ClockState.Out;

    [Inject]
    private IUserPermissionService UserPermissionService { get; set; }

    [Inject]
    private IConnectivityService ConnectivityService { get; set; }

    [Inject]
    private IEmployeeStateRemoteDataProvider EmployeeStateRemoteDataProvider { get; set; }

    [Inject]
    private INativeDataService NativeDataService { get; set; }

    [Inject]
    private IDateTimeService DateTimeService { get; set; }

    [Inject]
    private ILoaderService LoaderService { get; set; }

    [Inject]
    private IAppPrefsService AppPrefsService { get; set; }

    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    /// <summary>
    /// Flipped by ToggleAsync each time the header is clicked, and read by ExpandIcon to pick the
    /// chevron.
    /// </summary>
    public bool Expanded { get; set; }

    public TelerikAnimationContainer AnimationContainerRef { get; set; }

    public ISvgIcon ExpandIcon =>
        !this.Expanded
            ? SvgIcon.ChevronDown
            : SvgIcon.ChevronUp;

    public string CurrentTimeOfDayText { get; set; } = string.Empty;
    public string AmPmText { get; set; } = string.Empty;
    public string CurrentLongDateText { get; set; } = string.Empty;

    public string LastUpdateText { get; set; } = string.Empty;
    private string MealBreakButtonText = string.Empty;
    private string GoButtonText = string.Empty;
    private string StopButtonText = string.Empty;

    public string ElapsedClockInTimeText { get; set; } = string.Empty;
    public string ClockInDateTimeText { get; set; } = string.Empty;
    public string ClockInCostCodeText { get; set; } = string.Empty;
    public string ClockInLocationText { get; set; } = string.Empty;

    /// <summary>
    /// Holds the timestamp of the newest record applied; it starts at DateTime.MinValue, so the
    /// first fetched timestamp always passes the newer-than check in UpdateClockedInState.
    /// </summary>
    private DateTime _startTime;

    private DateTime _lastSyncDate;
    private Guid _currentLocationId;

    /// <summary>
    /// AutoReset keeps it firing every second; Elapsed runs on a thread-pool thread, and the
    /// handler is attached in OnInitializedAsync before Start.
    /// </summary>
    private Timer _refreshTimer = new(TimeSpan.FromSeconds(1))
    {
        AutoReset = true,
    };

    /// <summary>
    /// Repeats every four hours to re-fetch the clock state from the remote provider.
    /// </summary>
    private Timer _statusTimer = new(TimeSpan.FromHours(4))
    {
        AutoReset = true,
    };
    private bool _isElapsedTimeVisible;

    /// <summary>
    /// Sequence numbers are fixed literals per call site so the renderer can match frames between
    /// renders; the helpers called inside OpenRegion start again at 0 because each region has its
    /// own sequence space.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "main-container");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenRegion(3);
        this.BuildDateTimeHeader(builder);
        builder.CloseRegion();
        builder.AddMarkupContent(4, " ");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "clock-buttons-row");
        builder.AddAttribute(7, ScopeAttribute);
        builder.OpenRegion(8);
        // Both clock buttons share one helper; only the CSS class, the localized label and the
        // image differ.
        BuildClockButton(builder, "clock-in", this.GoButtonText, "btn_clock_in_default.png");
        builder.CloseRegion();
        builder.AddMarkupContent(9, " ");
        builder.OpenRegion(10);
        BuildClockButton(builder, "clock-out", this.StopButtonText, "btn_clock_out_default.png");
        builder.CloseRegion();
        builder.CloseElement();
        builder.AddMarkupContent(11, " ");

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "align-self-center");
        builder.AddAttribute(14, ScopeAttribute);
        builder.OpenComponent<TelerikButton>(15);
        builder.AddComponentParameter(16, "Class", "button-orange");
        builder.AddComponentParameter(17, "ThemeColor", "secondary");
        builder.AddComponentParameter(18, "FillMode", "solid");
        // The label is read at render time, so a change made by UpdateClockedInState appears on
        // the next render.
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(0, this.MealBreakButtonText)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(20, " ");

        builder.OpenElement(21, "p");
        builder.AddAttribute(22, "class", "last-update-text");
        builder.AddAttribute(23, ScopeAttribute);
        builder.AddContent(24, this.LastUpdateText);
        builder.CloseElement();
        builder.AddMarkupContent(25, " ");

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "svg-icon-container");
        builder.AddAttribute(28, ScopeAttribute);
        builder.OpenComponent<TelerikSvgIcon>(29);
        builder.AddComponentParameter(30, "Class", "align-self-flex-end");
        builder.AddComponentParameter(31, "Icon", SvgIcon.InfoCircle);
        builder.AddComponentParameter(32, "Size", "md");
        builder.CloseComponent();
        builder.CloseElement();

        // Closes the main-container div opened at the top of this method.
        builder.CloseElement();
        builder.AddMarkupContent(33, " ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, ScopeAttribute);
        builder.OpenComponent<TelerikCard>(36);
        // The card's content comes from BuildCardContent, passed as a RenderFragment so it is
        // built when the card renders.
        builder.AddAttribute(37, "ChildContent", (RenderFragment)this.BuildCardContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildDateTimeHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "centered-header");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "time-row");
        builder.AddAttribute(5, ScopeAttribute);
        builder.AddContent(6, this.CurrentTimeOfDayText);
        // The am/pm element is emitted only when AmPmText is non-empty; otherwise the time row
        // holds just the time text.
        if (!string.IsNullOrEmpty(this.AmPmText))
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "ampm-text");
            builder.AddAttribute(9, ScopeAttribute);
            builder.AddContent(10, this.AmPmText);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.AddMarkupContent(11, " ");

        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "class", "long-date-text");
        builder.AddAttribute(14, ScopeAttribute);
        builder.AddContent(15, this.CurrentLongDateText);
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Static because it uses only its arguments and the constant scope attribute; the image URL
    /// comes from ImagePath.
    /// </summary>
    private static void BuildClockButton(RenderTreeBuilder builder, string cssClass, string label, string imageName)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "clock-button " + cssClass);
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "clock-label");
        builder.AddAttribute(5, ScopeAttribute);
        builder.AddContent(6, label);
        builder.CloseElement();
        builder.AddMarkupContent(7, " ");

        builder.OpenElement(8, "img");
        builder.AddAttribute(9, "class", "clock-img");
        builder.AddAttribute(10, "src", ImagePath(imageName));
        builder.AddAttribute(11, ScopeAttribute);
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        // Only while clocked in or on meal break is the header a clickable div that expands the
        // details. In any other state a plain CardHeader shows the same status and employee info
        // with no click handler.
        if (this.CurrentClockState == ClockState.Clocked ||
            this.CurrentClockState == ClockState.MealBreak)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-hbox justify-space-between no-padding height-70 card-header card-header-cust");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.ToggleAsync));
            builder.AddAttribute(3, "style", "cursor: pointer;");
            builder.AddAttribute(4, ScopeAttribute);
            builder.OpenRegion(5);
            this.BuildStatus(builder);
            builder.CloseRegion();
            builder.OpenRegion(6);
            this.BuildEmployeeInfo(builder);
            builder.CloseRegion();
            builder.AddMarkupContent(7, " ");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "expand-btn-container");
            builder.AddAttribute(10, ScopeAttribute);
            builder.OpenComponent<TelerikButton>(11);
            builder.AddComponentParameter(12, "FillMode", "flat");
            // Passes the icon in string form; it follows Expanded through ExpandIcon.
            builder.AddComponentParameter(13, "Icon", this.ExpandIcon.ToString());
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<CardHeader>(14);
            builder.AddComponentParameter(15, "Class", "k-hbox justify-space-between no-padding height-70");
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenRegion(0);
                this.BuildStatus(header);
                header.CloseRegion();
                header.OpenRegion(1);
                this.BuildEmployeeInfo(header);
                header.CloseRegion();
            }));
            builder.CloseComponent();
        }

        // The animation container is rendered in every state, and the captured reference is what
        // ToggleAsync shows or hides.
        builder.OpenComponent<TelerikAnimationContainer>(17);
        builder.AddComponentParameter(18, "AnimationDuration", 300);
        builder.AddComponentParameter(19, "AnimationType", AnimationType.ZoomOut);
        builder.AddComponentParameter(20, "ParentInlineStyle", "display: block; position: relative;");
        builder.AddAttribute(21, "ChildContent", (RenderFragment)this.BuildCardBody);
        builder.AddComponentReferenceCapture(22, value => this.AnimationContainerRef = (TelerikAnimationContainer)value);
        builder.CloseComponent();
    }

    private void BuildStatus(RenderTreeBuilder builder)
    {
        // Any state other than Clocked or MealBreak, Out included, falls to the default tuple.
        var (cssClass, imageName, text) = this.CurrentClockState switch
        {
            ClockState.Clocked => ("clocked-in-status", "ic_timer.png", "In"),
            ClockState.MealBreak => ("clocked-break-status", "ic_meal.png", "Break"),
            _ => ("clocked-out-status", "ic_timer_off.png", "Out"),
        };

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "class", "status-img");
        builder.AddAttribute(5, "src", ImagePath(imageName));
        builder.AddAttribute(6, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(7, " ");
        // The status word is localized at render time, so a culture change applies on the next
        // render.
        builder.AddContent(8, this.L(text));

        builder.CloseElement();
    }

    private void BuildEmployeeInfo(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "employee-info");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "span");
        builder.AddAttribute(4, ScopeAttribute);
        builder.AddContent(5, this.AppPrefsService.EmployeeName);
        builder.CloseElement();
        builder.AddMarkupContent(6, " ");

        builder.OpenElement(7, "span");
        builder.AddAttribute(8, ScopeAttribute);
        // Empty unless clocked in or on meal break, because UpdateDateTimeLabels clears it in
        // every other state.
        builder.AddContent(9, this.ElapsedClockInTimeText);
        builder.CloseElement();

        builder.CloseElement();
    }

    private void BuildCardBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CardBody>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(body =>
        {
            body.OpenElement(0, "div");
            body.AddAttribute(1, "class", "card-details");
            body.AddAttribute(2, ScopeAttribute);

            body.OpenElement(3, "span");
            body.AddAttribute(4, ScopeAttribute);
            body.AddContent(5, this.ClockInDateTimeText);
            body.CloseElement();
            body.AddMarkupContent(6, " ");

            body.OpenElement(7, "span");
            body.AddAttribute(8, ScopeAttribute);
            body.AddContent(9, this.ClockInLocationText);
            body.CloseElement();
            body.AddMarkupContent(10, " ");

            body.OpenElement(11, "span");
            body.AddAttribute(12, ScopeAttribute);
            body.AddContent(13, this.ClockInCostCodeText);
            body.CloseElement();

            body.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds a static web asset URL from the name of the assembly holding this class; for example,
    /// ic_meal.png gives _content/ followed by that name, then /images/ic_meal.png.
    /// </summary>
    private static string ImagePath(string imageName) =>
        "_content/" + Assembly.GetExecutingAssembly().GetName().Name + "/images/" + imageName;

    /// <summary>
    /// The labels and the first state request come before the timers start, and the handlers are
    /// attached before Start so no tick is lost. RetrieveClockedInState is not awaited, so this
    /// method continues while the fetch may still be pending; the fetch calls StateHasChanged
    /// itself when it ends.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        this.LoaderService.Show();

        this.MealBreakButtonText = this.L("Meal Break");
        this.GoButtonText = this.L("Go");
        this.StopButtonText = this.L("Stop");

        await this.UpdateDateTimeLabels();
        this.RetrieveClockedInState();

        // Timer ticks arrive off the renderer's thread; UpdateDateTimeLabels routes its re-render
        // through InvokeAsync.
        this._refreshTimer.Elapsed += async (_, _) => await this.UpdateDateTimeLabels();
        this._statusTimer.Elapsed += (_, _) => this.RetrieveClockedInState();

        this._refreshTimer.Start();
        this._statusTimer.Start();
        this.LoaderService.Hide();
        this.StateHasChanged();
    }

    /// <summary>
    /// Declared async void, so callers cannot await it; any exception from the fetch or the mapping
    /// is caught and logged. When either id is Guid.Empty no request is made, but the component
    /// still re-renders.
    /// </summary>
    public async void RetrieveClockedInState()
    {
        var companyId = this.AppPrefsService.CloudServiceCompanyId;
        var employeeGuid = this.AppPrefsService.EmployeeGuid;
        if (companyId != Guid.Empty && employeeGuid != Guid.Empty)
        {
            // LatestTimeRecordOffset is added in minutes; a value of -720, for example, gives a
            // start date twelve hours before now.
            var startDate = DateTime.Now.AddMinutes(
                this.AppPrefsService.LatestTimeRecordOffset);

            try
            {
                var state = await this.EmployeeStateRemoteDataProvider.GetState(
                    companyId, employeeGuid, startDate);

                // A closed record is stamped with its StopTime and an open one with its StartTime,
                // so the timestamp is the moment of the latest clock action.
                var timeStamp = state.StopTime ?? state.StartTime.Value;
                var locationDescription = StringFormatting.FormatLocationName(state.LocationName, state.LocationNumber, AppPrefsService);
                var costCodeDescription = StringFormatting.FormatCostCodeName(state.CostCodeName, state.CostCodeNumber, AppPrefsService);
                ClockState clockState;

                // A record with no stop time is still running: it becomes MealBreak when its cost
                // code is the meal break cost code and Clocked otherwise. A record with a stop
                // time means Out.
                if (state.StopTime is null)
                {
                    clockState = state.CostCodeId ==
                        Constants.MealBreakCostCodeGuid
                            ? ClockState.MealBreak
                            : ClockState.Clocked;
                }
                else
                {
                    clockState = ClockState.Out;
                }

                LogHost.Default.Debug($"TCVM:RCIS:{clockState}:{timeStamp}:{state?.StartTime}:{state?.StopTime}");
                this.UpdateClockedInState(clockState, timeStamp, locationDescription, costCodeDescription, state.LocationId);
            }
            catch (Exception ex)
            {
                // The log notes whether connectivity was available, which separates network
                // failures from other errors.
                LogHost.Default.Error(ex, $"TCVM:{nameof(this.RetrieveClockedInState)} failed ({(this.ConnectivityService.HasConnectivity ? "network ok" : "no network")})");
            }
        }
        
        this.StateHasChanged();
    }

    /// <summary>
    /// Applies a fetched state to the page fields. It is the only place in this class that changes
    /// CurrentClockState, _startTime and the location and cost code texts.
    /// </summary>
    public void UpdateClockedInState(
        ClockState clockState,
        DateTime touchDate,
        string locationDescription,
        string costCodeDescription,
        Guid? locationId)
    {
        LogHost.Default.Debug($"TCVM:UCIS:{clockState}:{touchDate}:{this._startTime}");
        // Only strictly newer timestamps are applied. For example, after a record stamped 08:00 is
        // applied, a later poll that returns the same 08:00 record changes nothing, and neither
        // does an older one. StateHasChanged still runs either way.
        if (touchDate > this._startTime)
        {
            this.CurrentClockState = clockState;
            this._currentLocationId = locationId.HasValue
                ? locationId.Value
                : Guid.Empty;
            this._startTime = touchDate;

            if (clockState == ClockState.Clocked ||
                clockState == ClockState.MealBreak)
            {
                // Elapsed time is visible only when the user's permission allows it and the
                // preference does not disable it.
                this._isElapsedTimeVisible =
                    this.UserPermissionService.CanViewElapsedTime && !this.AppPrefsService.IsElapsedTimeDisabled;

                if (clockState == ClockState.Clocked)
                {
                    this.ClockInLocationText = locationDescription;
                    this.ClockInCostCodeText = costCodeDescription;
                    this.MealBreakButtonText = this.L("Meal Break");
                }

                if (clockState == ClockState.MealBreak)
                {
                    // A meal break carries no location or cost code to show, and the meal break
                    // button now offers to end the break.
                    this.ClockInLocationText = string.Empty;
                    this.ClockInCostCodeText = string.Empty;
                    this.MealBreakButtonText = this.L("End Meal Break");
                }
            }
            else
            {
                // Out hides elapsed time and clears the details shown in the card body.
                this._isElapsedTimeVisible = false;
                this.ClockInLocationText = string.Empty;
                this.ClockInCostCodeText = string.Empty;
            }
        }

        this.StateHasChanged();
    }

    /// <summary>
    /// Runs once at startup and then every second from the refresh timer. It recomputes the clock
    /// labels and the elapsed time from DateTimeService.Now and the culture chosen for the user.
    /// </summary>
    public async Task UpdateDateTimeLabels()
    {
        var now = this.DateTimeService.Now;
        var culture = this.LocalizationService.GetCultureForUser();
        // "t" is the culture's short time pattern; the long date uses a fixed weekday, month and
        // day pattern formatted with the same culture.
        this.CurrentTimeOfDayText = now.ToString("t", culture);
        this.CurrentLongDateText = now.ToString("dddd, MMMM d", culture);
        if (this.CurrentClockState == ClockState.Clocked ||
            this.CurrentClockState == ClockState.MealBreak)
        {
            this.ClockInDateTimeText = this.LocalizationService.PreciseTimeWithDate(this._startTime);
            // For example, a _startTime of 08:15 with now at 10:45 gives a 2:30 TimeSpan, which
            // FormatDuration turns into the elapsed text.
            var diff = now - this._startTime;

            this.ElapsedClockInTimeText = TimeClockUtils.FormatDuration(diff);
        }
        else
        {
            this.ElapsedClockInTimeText = string.Empty;
        }

        // SyncAttempt is stored as text; if it does not parse, LastUpdateText keeps its previous
        // value, which is empty at first.
        if (DateTime.TryParse(this.AppPrefsService.SyncAttempt, out var syncDate))
        {
            this.LastUpdateText = this.L("Updated {0}", this.LocalizationService.PreciseTimeWithDate(syncDate));
        }

        // Runs StateHasChanged through InvokeAsync because this method is also called from the
        // timer thread.
        await this.InvokeAsync(this.StateHasChanged);
    }

    /// <summary>
    /// Returns void despite its name; ShowAsync and HideAsync are started without being awaited,
    /// and Expanded flips at once. The null-conditional covers a click before the container's
    /// reference has been captured.
    /// </summary>
    private void ToggleAsync()
    {
        if (this.Expanded)
        {
            this.AnimationContainerRef?.HideAsync();
        }
        else
        {
            this.AnimationContainerRef?.ShowAsync();
        }

        this.Expanded = !this.Expanded;
    }

    /// <summary>
    /// Forwards to Localize with any format arguments, as in L("Updated {0}", text).
    /// </summary>
    private string L(string s, params object[] args) => this.LocalizationService.Localize(s, args);
}
