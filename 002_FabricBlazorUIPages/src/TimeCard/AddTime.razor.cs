/*
 * Blazor page that adds or edits one time record, including meal-break entries, for an employee
 * within a time-card period and sends it to the server. OnInitializedAsync builds an EditContext
 * over a shared AddTimeForm, loads the existing record on the edit route, fills the meal-break
 * fields and works out the limits the date pickers allow. BuildRenderTree draws the Telerik form
 * and three picker dialogs. Picker selections come back through the Handle...Selected methods into
 * the same form object, and OnFormChanged re-checks warnings, approved dates and the Save state on
 * every update. A valid submit turns the form into a TimeRecord, sends it by one of two paths,
 * waits for policy results and returns to /timecard.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.Policy;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.ViewModels.Utils;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Fabric.Blazor.UI.Pages.CostCodePicker;
using Fabric.Blazor.UI.Pages.LocationPicker;
using Fabric.Blazor.UI.Pages.EquipmentPicker;
using static Fabric.ViewModels.Utils.Constants;
using Fabric.ViewModels;

namespace Fabric.Blazor.UI.Pages.TimeCard;

/// <summary>
/// Three entry points share this page: plain add, meal-break add (which supplies WorkDate) and edit
/// (which supplies both WorkDate and TimeRecordGuid). Which parameters arrive decides the mode
/// through _isEditing and _isMealBreak.
/// </summary>
[Route("/timecard/employee/{EmployeeGuid:guid}/{TimeCardStartDate:datetime}/{TimeCardEndDate:datetime}/add-time")]
[Route("/timecard/employee/{EmployeeGuid:guid}/{TimeCardStartDate:datetime}/{TimeCardEndDate:datetime}/mealbreak/{WorkDate:datetime}/add-time")]
[Route("/timecard/employee/{EmployeeGuid:guid}/{TimeCardStartDate:datetime}/{TimeCardEndDate:datetime}/{WorkDate:datetime}/{TimeRecordGuid:guid}/edit-time")]
public class AddTime : ComponentBase, IDisposable
{
    /// <summary>
    /// Null on both add routes; a value here puts the page in edit mode and names the local record
    /// that SetupForEdit loads.
    /// </summary>
    [Parameter] public Guid? TimeRecordGuid { get; set; }
    [Parameter] public Guid EmployeeGuid { get; set; }
    [Parameter] public DateTime TimeCardStartDate { get; set; }
    [Parameter] public DateTime TimeCardEndDate { get; set; }
    /// <summary>
    /// Set on the meal-break add route and on the edit route. On its own it makes _isMealBreak true
    /// until an original record has been loaded.
    /// </summary>
    [Parameter] public DateTime? WorkDate { get; set; }
    [CascadingParameter] public TelerikNotification NotificationService { get; set; } = null!;

    /// <summary>
    /// True when WorkDate is given and no original record is loaded, or when the loaded record's
    /// cost code equals Constants.MealBreakCostCodeGuid. On the edit route this is true before
    /// SetupForEdit runs and may become false afterwards, so anything that reads it during
    /// initialization depends on call order.
    /// </summary>
    private bool _isMealBreak => (WorkDate != null && this._originalTimeRecord == null) || (_originalTimeRecord != null && _originalTimeRecord.CostCodeId == Constants.MealBreakCostCodeGuid);
    private bool _isEditing => TimeRecordGuid != null;

    private EditContext _editContext;
    /// <summary>
    /// Live form bound to the EditContext. Every input, picker handler and validator reads and
    /// writes this single instance.
    /// </summary>
    private readonly AddTimeForm _timeCardFormContext = new();
    /// <summary>
    /// Snapshot of the form taken right after SetupForEdit. The "Changed" markers and the edit-mode
    /// Save state compare the live form against it.
    /// </summary>
    private AddTimeForm _editTimeCardFormContext = new();
    /// <summary>
    /// Stays null when adding. When editing it holds the locally stored record, which also serves
    /// as the "before" state passed to the punch calculator.
    /// </summary>
    private TimeRecord? _originalTimeRecord;
    private EquipmentPicker.EquipmentPicker _equipmentPicker;
    private CostCodePicker.CostCodePicker _costCodePicker;
    private LocationPicker.LocationPicker _locationPicker;
    /// <summary>
    /// Dates parsed from DatesWithDailyApproval. OnFormChanged clears any Start or Stop that falls
    /// on one of them.
    /// </summary>
    private List<DateTime> _disabledDates = new();
    /// <summary>
    /// Validators are static nested classes with no access to the page instance, so they compare
    /// CostCodeId against this string parsed as a Guid.
    /// </summary>
    private const string _mealBreakCostCodeId = "5F6659D5-783A-469F-AF1A-17A192DE9E0C";

    private const string _offlineAddEditErrorMessage = "Your device needs to be online to add time, please try again when you hae an internet connection.";
    private const string _offlineEditingErrorMessage = "Your device needs to be online to add/edit or delete time, please try again when you have an Internet connection.";
    /// <summary>
    /// Shown when a picked Start or Stop lands on a date in _disabledDates.
    /// </summary>
    private const string _existingApprovalDateErrorMessage = "Time for this date has been approved. Additional time cannot be added.";

    /// <summary>
    /// FieldIdentifiers cached once by SetupFieldIdentifiers and reused for NotifyFieldChanged and
    /// GetValidationMessages.
    /// </summary>
    private FieldIdentifier _selectedLocationFieldIdentifier;
    private FieldIdentifier _selectedCostCodeFieldIdentifier;
    private FieldIdentifier _selectedEquipmentsFieldIdentifier;
    private FieldIdentifier _stopFieldIdentifier;

    [Inject] private IAnalyticsService AnalyticsService { get; set; }
    private EventHandler<FieldChangedEventArgs> _onFieldChangedHandler;

    /// <summary>
    /// Equipment lists cannot be compared field by field like the other inputs, so
    /// CheckIfEquipmentChanged sets this flag to drive the equipment "Changed" marker.
    /// </summary>
    private bool _hasEquipmentChanged = false;
    /// <summary>
    /// Set by CheckMaxContiguousWarning. It is only a soft warning shown under the Stop picker and
    /// does not block submit.
    /// </summary>
    private bool _showContiguousTimeBlockWarning = false;

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime js { get; set; }
    [Inject] private IUserPermissionService UserPermissionService { get; set; }
    [Inject] private ILoaderService LoaderService { get; set; }
    /// <summary>
    /// Comma-separated yyyy-MM-dd values taken from the query string. The empty default parses to
    /// an empty list.
    /// </summary>
    [Parameter, SupplyParameterFromQuery] public string DatesWithDailyApproval { get; set; } = string.Empty;
    [Inject] private IServiceProvider ServiceProvider { get; set; }
    [Inject] private INativeDataService NativeDataService { get; set; }
    [Inject] private IPunchCalculatorService PunchCalculatorService { get; set; }
    [Inject] private IPolicyRemoteDataProvider PolicyDataService { get; set; }
    [Inject] private ITimeCardDataProvider TimeCardDataService { get; set; }
    [Inject] private IPunchRemoteDataProvider PunchDataService { get; set; }
    [Inject] private IConnectivityService ConnectivityService { get; set; }
    [Inject] private IAppPrefsService AppPrefsService { get; set; }
    [Inject] private ILocalizationService LocalizationService { get; set; }

    /// <summary>
    /// Defaults are replaced with localized text by SetupStaticText once LocalizationService is
    /// available.
    /// </summary>
    private string _changedText = "Changed";
    private string _titleText = "Add Time";
    private string _clockOutText = "Clock out";

    /// <summary>
    /// Turned on immediately for new records. In edit mode OnFormChanged recomputes it from the
    /// snapshot comparison.
    /// </summary>
    private bool _enableSave;

    /// <summary>
    /// Limits for the Stop picker, computed by CalculateStopMaxAndMin and copied onto the form as
    /// MinStopTime and MaxStopTime.
    /// </summary>
    private DateTime _stopMax;
    private DateTime _stopMin;
    /// <summary>
    /// Latest selectable start, set by CalculateStartMax: the end of today if today is inside the
    /// period, otherwise the last minute of TimeCardEndDate's day.
    /// </summary>
    private DateTime _startMax;
    /// <summary>
    /// Lets a Stop go past TimeCardEndDate only when the latest time card found by
    /// CalculateAbleToAddNextWeek is neither closed nor approved.
    /// </summary>
    private bool _ableToAddToNextWeek;
    /// <summary>
    /// Stays 0 unless AppPrefsService.UseEquipment is on. While it is 0 the equipment row is not
    /// rendered at all.
    /// </summary>
    private int _equipmentCount;

    /// <summary>
    /// Model behind the EditContext. Besides user inputs it carries period bounds and MaxTimeSpan
    /// so the validation attributes, which only see this object, can check cross-field rules.
    /// </summary>
    public class AddTimeForm : IAddTimeForm
    {
        [Required(ErrorMessage = "Please select a location.")]
        public Guid? LocationId { get; set; }
        public string LocationText { get; set; }
        [Required(ErrorMessage = "Please select a cost code.")]
        public Guid? CostCodeId { get; set; }
        public string CostCodeText { get; set; }
        public string EquipmentText { get; set; }
        /// <summary>
        /// Start is not strictly required; ValidStartAttribute lets it stay empty for meal breaks
        /// or when only a clock-out time is entered.
        /// </summary>
        [ValidStart]
        public DateTime? Start { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Both attributes report against Stop, so their messages appear under the Stop picker.
        /// </summary>
        [ValidStopDate]
        [ValidMaxTimeSpan]
        public DateTime? Stop { get; set; }
        public bool IsClockOutOn { get; set; }
        public DateTime? TimeCardStartDate { get; set; }
        public DateTime? TimeCardEndDate { get; set; }
        /// <summary>
        /// Copied from the page's _stopMin and _stopMax and bound as the Stop picker's Min and Max.
        /// </summary>
        public DateTime MinStopTime { get; set; }
        public DateTime MaxStopTime { get; set; }
        public int MaxTimeSpan { get; set; }
        public bool IsMealBreak { get; set; }
        [ValidMealBreakTime]
        public DateTime? MealBreakTime { get; set; }
        /// <summary>
        /// Date part of a meal break. MealBreakTime supplies only the time of day.
        /// </summary>
        public DateTime MealBreakDate { get; set; }
        /// <summary>
        /// Combines the date with the time picker's time of day, then applies ToZeroSeconds. For
        /// example, a MealBreakDate at midnight plus a MealBreakTime of 12:30 gives 12:30 on that
        /// date, and a null MealBreakTime gives null.
        /// </summary>
        public DateTime? MealBreakStart => MealBreakTime == null ? null : (MealBreakDate + MealBreakTime.Value.TimeOfDay).ToZeroSeconds();

        /// <summary>
        /// Field-by-field copy used to take the edit snapshot. EquipmentList is copied into a new
        /// list (an empty one when null) so later picker changes to the live form do not change the
        /// snapshot.
        /// </summary>
        public AddTimeForm Clone()
        {
            return new AddTimeForm()
            {
                LocationId = LocationId,
                LocationText = LocationText,
                CostCodeId = CostCodeId,
                CostCodeText = CostCodeText,
                EquipmentList = new List<Guid>(this.EquipmentList ?? new List<Guid>()),
                EquipmentText = EquipmentText,
                Comments = Comments,
                Start = Start,
                Stop = Stop,
                IsClockOutOn = IsClockOutOn,
                TimeCardStartDate = TimeCardStartDate,
                TimeCardEndDate = TimeCardEndDate,
                MinStopTime = MinStopTime,
                MaxStopTime = MaxStopTime,
                MaxTimeSpan = MaxTimeSpan,
                IsMealBreak = IsMealBreak,
                MealBreakTime = MealBreakTime,
                MealBreakDate = MealBreakDate
            };
        }

        public List<Guid> EquipmentList { get; set; } = new List<Guid>();
    }

    /// <summary>
    /// Fails only when all three hold: Start is empty, the cost code is not the meal-break id, and
    /// clock-out is off. A Stop-only entry or a meal break passes without a Start.
    /// </summary>
    public class ValidStartAttribute : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            var instance = (AddTimeForm)validationContext.ObjectInstance;

            if (!instance.Start.HasValue && instance.CostCodeId != Guid.Parse(_mealBreakCostCodeId) && !instance.IsClockOutOn)
            {
                return new ValidationResult("Please select a start date.", new[] { nameof(AddTimeForm.Start) });
            }

            return ValidationResult.Success;
        }
    }

    /// <summary>
    /// A meal-break cost code needs a time of day in MealBreakTime; every other cost code skips
    /// this check.
    /// </summary>
    public class ValidMealBreakTimeAttribute : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            var instance = (AddTimeForm)validationContext.ObjectInstance;

            if (instance.CostCodeId == Guid.Parse(_mealBreakCostCodeId))
            {
                if (!instance.MealBreakTime.HasValue)
                {
                    return new ValidationResult("Please select a start time.", new[] { nameof(AddTimeForm.MealBreakTime) });
                }
            }

            return ValidationResult.Success;
        }
    }

    /// <summary>
    /// Stop becomes required only while the clock-out switch is on.
    /// </summary>
    public class ValidStopDateAttribute : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            var instance = (AddTimeForm)validationContext.ObjectInstance;
            if (instance.IsClockOutOn && !instance.Stop.HasValue)
            {
                return new ValidationResult("Please select a stop date.", new[] { nameof(AddTimeForm.Stop) });
            }
            return ValidationResult.Success;
        }
    }

    /// <summary>
    /// Measures from MealBreakStart for meal breaks and from Start otherwise. With MaxTimeSpan 16,
    /// a 06:00 start and a 22:30 stop on the same day give 16.5 hours and fail, while exactly 16
    /// hours passes. If either end is missing the check passes.
    /// </summary>
    public class ValidMaxTimeSpanAttribute : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            var instance = (AddTimeForm)validationContext.ObjectInstance;
            var punchTime = instance.IsMealBreak ? instance.MealBreakStart : instance.Start;

            if (punchTime.HasValue && instance.Stop.HasValue)
            {
                if ((instance.Stop.Value - punchTime.Value).TotalHours > instance.MaxTimeSpan)
                {
                    return new ValidationResult($"Punches cannot be separated by more than {instance.MaxTimeSpan} hours.", new[] { nameof(AddTimeForm.Stop) });
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }
    }

    /// <summary>
    /// Hand-built render tree: the Telerik form, its field rows and buttons, then the three picker
    /// components outside the form. Each nested RenderFragment restarts its own sequence numbers at
    /// 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "add-time-form");

        builder.OpenComponent<TelerikForm>(2);
        // Binds the form to the EditContext created in OnInitializedAsync, so the
        // DataAnnotationsValidator runs the attributes on AddTimeForm.
        builder.AddComponentParameter(3, "EditContext", _editContext);
        builder.AddComponentParameter(4, "ButtonsLayout", (FormButtonsLayout?)FormButtonsLayout.Center);
        builder.AddComponentParameter(5, "AutoComplete", "false");
        // The Telerik form calls OnValidSubmit only after validation passes, and OnUpdate calls
        // OnFormChanged after field updates.
        builder.AddComponentParameter(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        builder.AddComponentParameter(7, "OnUpdate", EventCallback.Factory.Create<FormUpdateEventArgs>(this, args => OnFormChanged(args)));
        builder.AddAttribute(8, "FormValidation", (RenderFragment)(validation =>
        {
            validation.OpenComponent<DataAnnotationsValidator>(0);
            validation.CloseComponent();
        }));
        builder.AddAttribute(9, "FormItems", (RenderFragment)(items =>
        {
            items.OpenComponent<FormItem>(0);
            items.AddAttribute(1, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(0, "div");
                item.AddAttribute(1, "class", "control-and-changed-container");
                item.OpenElement(2, "div");
                item.AddAttribute(3, "class", "add-time-control-container");
                item.OpenElement(4, "span");
                item.AddContent(5, L("Location"));
                item.CloseElement();
                item.OpenComponent<TelerikButton>(6);
                item.AddComponentParameter(7, "Class", "grow-button data-test-selectlocation");
                item.AddComponentParameter(8, "ButtonType", ButtonType.Button);
                // The picker reference is captured further down in this method, so the lambda
                // reads the current field each time it is clicked.
                item.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _locationPicker.Open(); }));
                item.AddComponentParameter(10, "ThemeColor", "primary");
                item.AddComponentParameter(11, "FillMode", "flat");
                item.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(0, _timeCardFormContext?.LocationText ?? L("Select Location"));
                }));
                item.CloseComponent();
                item.OpenComponent<LocalizeTelerikValidationMessage<Guid?>>(13);
                item.AddComponentParameter(14, "For", (Expression<Func<Guid?>>)(() => _timeCardFormContext.LocationId));
                item.CloseComponent();
                item.CloseElement();
                item.OpenElement(15, "div");
                item.AddAttribute(16, "class", "warning-color changed-container");
                // The "Changed" marker appears only in edit mode, when the live value differs from
                // the snapshot; the rows below use the same rule.
                item.AddContent(17, _timeCardFormContext?.LocationId != _editTimeCardFormContext?.LocationId && TimeRecordGuid != null ? _changedText : "");
                item.CloseElement();
                item.CloseElement();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(2);
            items.AddAttribute(3, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(0, "div");
                item.AddAttribute(1, "class", "control-and-changed-container");
                item.OpenElement(2, "div");
                item.AddAttribute(3, "class", "add-time-control-container");
                item.OpenElement(4, "span");
                item.AddContent(5, L("Cost Code"));
                item.CloseElement();
                item.OpenComponent<TelerikButton>(6);
                item.AddComponentParameter(7, "Class", "grow-button data-test-selectcostcode");
                item.AddComponentParameter(8, "ButtonType", ButtonType.Button);
                item.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _costCodePicker.Open(); }));
                item.AddComponentParameter(10, "ThemeColor", "primary");
                item.AddComponentParameter(11, "FillMode", "flat");
                // A cost code can only be chosen after a location, because the cost-code picker is
                // given the current LocationId. Meal breaks keep their fixed cost code, so the
                // button is disabled for them.
                item.AddComponentParameter(12, "Enabled", _timeCardFormContext.LocationId.HasValue && !_isMealBreak);
                item.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(0, _timeCardFormContext.CostCodeText ?? L("Select Cost Code"));
                }));
                item.CloseComponent();
                item.OpenComponent<LocalizeTelerikValidationMessage<Guid?>>(14);
                item.AddComponentParameter(15, "For", (Expression<Func<Guid?>>)(() => _timeCardFormContext.CostCodeId));
                item.CloseComponent();
                item.CloseElement();
                item.OpenElement(16, "div");
                item.AddAttribute(17, "class", "warning-color changed-container");
                item.AddContent(18, _timeCardFormContext.CostCodeId != _editTimeCardFormContext?.CostCodeId && TimeRecordGuid != null ? _changedText : "");
                item.CloseElement();
                item.CloseElement();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(4);
            items.AddAttribute(5, "Template", (RenderFragment)(item =>
            {
                // With no equipment loaded, or for a meal break, this FormItem renders empty.
                if (!_isMealBreak && _equipmentCount > 0)
                {
                    item.OpenElement(0, "div");
                    item.AddAttribute(1, "class", "control-and-changed-container");
                    item.OpenElement(2, "div");
                    item.AddAttribute(3, "class", "add-time-control-container");
                    item.OpenElement(4, "span");
                    item.AddContent(5, L("Equipment"));
                    item.CloseElement();
                    item.OpenComponent<TelerikButton>(6);
                    item.AddComponentParameter(7, "Class", "grow-button data-test-selectequipment");
                    item.AddComponentParameter(8, "ButtonType", ButtonType.Button);
                    item.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => { _equipmentPicker.Open(); }));
                    item.AddComponentParameter(10, "ThemeColor", "primary");
                    item.AddComponentParameter(11, "FillMode", "flat");
                    item.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
                    {
                        content.AddContent(0, _timeCardFormContext?.EquipmentText ?? L("Select Equipment"));
                    }));
                    item.CloseComponent();
                    item.CloseElement();
                    item.OpenElement(13, "div");
                    item.AddAttribute(14, "class", "warning-color changed-container");
                    // Uses the precomputed flag instead of comparing EquipmentList with the
                    // snapshot directly.
                    if (_hasEquipmentChanged)
                    {
                        item.AddContent(15, _changedText);
                    }
                    item.CloseElement();
                    item.CloseElement();
                }
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(6);
            items.AddAttribute(7, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(0, "div");
                item.AddAttribute(1, "class", "control-and-changed-container");
                item.OpenElement(2, "div");
                item.AddAttribute(3, "class", "add-time-control-container");
                // The two branches use distinct sequence ranges (4–22 and 23–35) so the renderer
                // treats them as different content when meal-break mode switches.
                if (_isMealBreak)
                {
                    item.OpenElement(4, "div");
                    item.AddAttribute(5, "class", "meal-break");
                    item.OpenElement(6, "div");
                    item.OpenElement(7, "span");
                    item.AddContent(8, L("Start Date"));
                    item.CloseElement();
                    item.OpenComponent<TelerikDatePicker<DateTime>>(9);
                    item.AddComponentParameter(10, "AdaptiveMode", AdaptiveMode.None);
                    // The meal-break date is fixed by SetupForMealBreak and shown read-only; only
                    // the time can be picked.
                    item.AddComponentParameter(11, "Enabled", false);
                    item.AddComponentParameter(12, "Value", _timeCardFormContext.MealBreakDate);
                    item.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => _timeCardFormContext.MealBreakDate = value));
                    item.AddComponentParameter(14, "ValueExpression", (Expression<Func<DateTime>>)(() => _timeCardFormContext.MealBreakDate));
                    item.CloseComponent();
                    item.CloseElement();
                    item.OpenElement(15, "div");
                    item.OpenElement(16, "span");
                    item.AddContent(17, L("Start Time"));
                    item.CloseElement();
                    item.OpenComponent<TelerikTimePicker<DateTime?>>(18);
                    item.AddComponentParameter(19, "AdaptiveMode", AdaptiveMode.None);
                    item.AddComponentParameter(20, "Value", _timeCardFormContext.MealBreakTime);
                    item.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => _timeCardFormContext.MealBreakTime = value));
                    item.AddComponentParameter(22, "ValueExpression", (Expression<Func<DateTime?>>)(() => _timeCardFormContext.MealBreakTime));
                    item.CloseComponent();
                    item.CloseElement();
                    item.CloseElement();
                }
                else
                {
                    item.OpenElement(23, "span");
                    item.AddContent(24, L("Start Date and Time"));
                    item.CloseElement();
                    item.OpenComponent<TelerikDateTimePicker<DateTime?>>(25);
                    item.AddComponentParameter(26, "Class", "readonly-dateinput");
                    item.AddComponentParameter(27, "AdaptiveMode", AdaptiveMode.None);
                    // Start is limited to the range from the period's first day through _startMax.
                    item.AddComponentParameter(28, "Min", TimeCardStartDate);
                    item.AddComponentParameter(29, "Max", _startMax);
                    item.AddComponentParameter(30, "Format", "M/d/yyyy h:mm tt");
                    item.AddComponentParameter(31, "Width", "250px");
                    item.AddComponentParameter(32, "Enabled", !_isMealBreak);
                    item.AddComponentParameter(33, "Value", _timeCardFormContext.Start);
                    item.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => _timeCardFormContext.Start = value));
                    item.AddComponentParameter(35, "ValueExpression", (Expression<Func<DateTime?>>)(() => _timeCardFormContext.Start));
                    item.CloseComponent();
                }
                // Both validation messages are rendered in either mode. Each shows only when its
                // own field has a message, so only one can appear for a given cost code.
                item.OpenComponent<LocalizeTelerikValidationMessage<DateTime?>>(36);
                item.AddComponentParameter(37, "For", (Expression<Func<DateTime?>>)(() => _timeCardFormContext.MealBreakTime));
                item.CloseComponent();
                item.OpenComponent<LocalizeTelerikValidationMessage<DateTime?>>(38);
                item.AddComponentParameter(39, "For", (Expression<Func<DateTime?>>)(() => _timeCardFormContext.Start));
                item.CloseComponent();
                item.CloseElement();
                item.OpenElement(40, "div");
                item.AddAttribute(41, "class", "warning-color changed-container");
                item.AddContent(42, _timeCardFormContext?.Start != _editTimeCardFormContext?.Start && TimeRecordGuid != null ? _changedText : "");
                item.CloseElement();
                item.CloseElement();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(8);
            items.AddAttribute(9, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(0, "div");
                item.AddAttribute(1, "class", "padding-left-8");
                item.OpenComponent<TelerikSwitch<bool>>(2);
                // OnChange runs OnClockOutChanged to prefill or clear Stop, while ValueChanged
                // keeps IsClockOutOn bound.
                item.AddComponentParameter(3, "OnChange", EventCallback.Factory.Create<object>(this, OnClockOutChanged));
                item.AddComponentParameter(4, "Value", _timeCardFormContext.IsClockOutOn);
                item.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => _timeCardFormContext.IsClockOutOn = value));
                item.AddComponentParameter(6, "ValueExpression", (Expression<Func<bool>>)(() => _timeCardFormContext.IsClockOutOn));
                item.CloseComponent();
                item.AddContent(7, " ");
                item.AddContent(8, _clockOutText);
                item.CloseElement();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(10);
            items.AddAttribute(11, "Template", (RenderFragment)(item =>
            {
                // The Stop row exists only while clock-out is on, which also removes its
                // validation message when the switch is off.
                if (_timeCardFormContext?.IsClockOutOn ?? false)
                {
                    item.OpenElement(0, "div");
                    item.AddAttribute(1, "class", "control-and-changed-container");
                    item.OpenElement(2, "div");
                    item.AddAttribute(3, "class", "add-time-control-container");
                    item.OpenElement(4, "span");
                    item.AddContent(5, L("Stop Date and Time"));
                    item.CloseElement();
                    item.OpenComponent<TelerikDateTimePicker<DateTime?>>(6);
                    item.AddComponentParameter(7, "Class", "readonly-dateinput");
                    item.AddComponentParameter(8, "Format", "M/d/yyyy h:mm tt");
                    item.AddComponentParameter(9, "Width", "250px");
                    // These limits come from the form copies set by CalculateStopMaxAndMin.
                    item.AddComponentParameter(10, "Min", _timeCardFormContext.MinStopTime);
                    item.AddComponentParameter(11, "Max", _timeCardFormContext.MaxStopTime);
                    item.AddComponentParameter(12, "AdaptiveMode", AdaptiveMode.None);
                    item.AddComponentParameter(13, "Value", _timeCardFormContext.Stop);
                    item.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => _timeCardFormContext.Stop = value));
                    item.AddComponentParameter(15, "ValueExpression", (Expression<Func<DateTime?>>)(() => _timeCardFormContext.Stop));
                    item.CloseComponent();
                    item.OpenComponent<LocalizeTelerikValidationMessage<DateTime?>>(16);
                    item.AddComponentParameter(17, "For", (Expression<Func<DateTime?>>)(() => _timeCardFormContext.Stop));
                    item.CloseComponent();
                    if (_showContiguousTimeBlockWarning)
                    {
                        item.OpenElement(18, "div");
                        item.AddAttribute(19, "class", "icon-warning warning-color");
                        item.OpenComponent<TelerikSvgIcon>(20);
                        item.AddComponentParameter(21, "Icon", SvgIcon.ExclamationCircle);
                        item.AddComponentParameter(22, "Size", "md");
                        item.CloseComponent();
                        // The hours value is put into the text before it goes through L.
                        item.AddContent(23, L($"Time span is greater than {AppPrefsService.MaxContiguousTimeBlock} hours."));
                        item.CloseElement();
                    }
                    item.CloseElement();
                    item.OpenElement(24, "div");
                    item.AddAttribute(25, "class", "warning-color changed-container");
                    item.AddContent(26, _timeCardFormContext.Stop != _editTimeCardFormContext?.Stop && TimeRecordGuid != null ? _changedText : "");
                    item.CloseElement();
                    item.CloseElement();
                }
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(12);
            items.AddAttribute(13, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(0, "div");
                item.AddAttribute(1, "class", "control-and-changed-container");
                item.OpenElement(2, "div");
                item.AddAttribute(3, "class", "comments-control-container");
                item.OpenElement(4, "div");
                item.AddAttribute(5, "class", "comments-header");
                item.OpenElement(6, "label");
                item.AddContent(7, L("Comments"));
                item.AddContent(8, " ");
                item.OpenElement(9, "i");
                item.AddContent(10, "(");
                item.AddContent(11, L("optional"));
                item.AddContent(12, ")");
                item.CloseElement();
                item.CloseElement();
                item.OpenElement(13, "div");
                item.AddAttribute(14, "class", "warning-color");
                item.AddContent(15, _timeCardFormContext?.Comments != _editTimeCardFormContext?.Comments && TimeRecordGuid != null ? _changedText : "");
                item.CloseElement();
                item.CloseElement();
                item.OpenComponent<TelerikTextArea>(16);
                item.AddComponentParameter(17, "MaxLength", (int?)4000);
                item.AddComponentParameter(18, "Value", _timeCardFormContext.Comments);
                item.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _timeCardFormContext.Comments = value));
                item.AddComponentParameter(20, "ValueExpression", (Expression<Func<string>>)(() => _timeCardFormContext.Comments));
                item.CloseComponent();
                item.CloseElement();
                item.CloseElement();
            }));
            items.CloseComponent();
        }));
        builder.AddAttribute(10, "FormButtons", (RenderFragment)(buttons =>
        {
            buttons.OpenElement(0, "div");
            buttons.AddAttribute(1, "class", "actions-div");
            buttons.OpenElement(2, "div");
            buttons.AddAttribute(3, "class", "dual-buttons-div");
            buttons.OpenComponent<TelerikButton>(4);
            buttons.AddComponentParameter(5, "Class", "grow-button");
            buttons.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            buttons.AddComponentParameter(7, "ButtonType", ButtonType.Button);
            buttons.AddComponentParameter(8, "ThemeColor", "base");
            buttons.AddComponentParameter(9, "FillMode", "solid");
            buttons.AddAttribute(10, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(0, L("Cancel"));
            }));
            buttons.CloseComponent();
            buttons.OpenComponent<TelerikButton>(11);
            buttons.AddComponentParameter(12, "Class", "grow-button");
            // Save is a submit button, so clicking it triggers validation and then OnValidSubmit.
            buttons.AddComponentParameter(13, "Enabled", _enableSave);
            buttons.AddComponentParameter(14, "ButtonType", ButtonType.Submit);
            buttons.AddComponentParameter(15, "ThemeColor", "primary");
            buttons.AddComponentParameter(16, "FillMode", "solid");
            buttons.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(0, L("Save"));
            }));
            buttons.CloseComponent();
            buttons.CloseElement();
            buttons.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // The pickers sit outside the form and are opened through the captured references. Each
        // one reports its choice through an OnSelected callback into the matching Handle method.
        builder.OpenComponent<LocationPicker.LocationPicker>(11);
        builder.AddComponentParameter(12, "OnSelected", EventCallback.Factory.Create<Guid>(this, HandleLocationSelected));
        builder.AddComponentReferenceCapture(13, picker => _locationPicker = (LocationPicker.LocationPicker)picker);
        builder.CloseComponent();

        builder.OpenComponent<EquipmentPicker.EquipmentPicker>(14);
        builder.AddComponentParameter(15, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEquipmentSelected));
        // Passes the current selection so the picker can show what is already chosen.
        builder.AddComponentParameter(16, "PreviousSelectedGuids", _timeCardFormContext?.EquipmentList);
        builder.AddComponentReferenceCapture(17, picker => _equipmentPicker = (EquipmentPicker.EquipmentPicker)picker);
        builder.CloseComponent();

        builder.OpenComponent<CostCodePicker.CostCodePicker>(18);
        builder.AddComponentParameter(19, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleCostCodeSelected));
        builder.AddComponentParameter(20, "LocationId", _timeCardFormContext?.LocationId);
        // The cost-code picker still returns a list; HandleCostCodeSelected uses its first entry.
        builder.AddComponentParameter(21, "MultiSelectCostCodes", false);
        builder.AddComponentReferenceCapture(22, picker => _costCodePicker = (CostCodePicker.CostCodePicker)picker);
        builder.CloseComponent();
    }

    /// <summary>
    /// Order matters here. The EditContext must exist before field identifiers are cached and
    /// before SetupForEdit marks it unmodified. The record must be loaded before _isMealBreak is
    /// trusted for SetupForMealBreak. Stop limits are computed again once _ableToAddToNextWeek and
    /// the loaded values are known.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // When offline the page returns here without creating the EditContext or loading anything.
        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowError(L(_offlineEditingErrorMessage));
            return;
        }
        _editContext = new EditContext(_timeCardFormContext);
        // The first pass runs before the record is loaded. On the edit route _isMealBreak is still
        // true here, so this pass takes the WorkDate branch.
        CalculateStopMaxAndMin();
        CalculateStartMax();
        this.LoaderService.Show();

        SetupStaticText();
        // Awaited before the second stop-limit pass, which reads _ableToAddToNextWeek.
        await CalculateAbleToAddNextWeek();
        SetupFieldIdentifiers();

        if (AppPrefsService.UseEquipment)
        {
            _equipmentCount = NativeDataService.FetchAllEquipment().Count;
        }

        if (TimeRecordGuid != null)
        {
            SetupForEdit();
            // Snapshot of the values loaded from the record, used for change markers and the
            // edit-mode Save state.
            _editTimeCardFormContext = _timeCardFormContext.Clone();
        }
        else
        {
            _enableSave = true;
        }

        if (_isMealBreak)
        {
            SetupForMealBreak();
        }

        CalculateStopMaxAndMin();
        SetupContextValidationFields();

        if (DatesWithDailyApproval != null)
        {
            // Each entry must match yyyy-MM-dd exactly; ParseExact throws on any other form. Empty
            // pieces from stray commas are dropped first.
            _disabledDates = DatesWithDailyApproval.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => DateTime.ParseExact(s, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)).ToList();
        }

        LoaderService.Hide();
    }

    /// <summary>
    /// Asks for the employee's time cards from TimeCardStartDate up to one day past
    /// TimeCardEndDate, so a card starting on that next day is included, and judges the one with
    /// the latest StartOfWeek. With no cards, LastOrDefault is null and both checks compare null to
    /// true, so adding into the next week is allowed. If the call throws, the error is shown and
    /// the flag keeps its default of false.
    /// </summary>
    private async Task CalculateAbleToAddNextWeek()
    {
        // True only when the user can neither add/edit time cards nor delete time records; it is
        // passed through to GetTimeCards.
        var hasLimitedPermissions = !UserPermissionService.CanAddAndEditTimeCards && !UserPermissionService.CanDeleteTimeRecords;
        try
        {
            var timeCards = (await TimeCardDataService.GetTimeCards(new[] { EmployeeGuid }, TimeCardStartDate, TimeCardEndDate.AddDays(1), AppPrefsService.StartDayOfWeek, hasLimitedPermissions));
            var sortedCards = timeCards.OrderBy(x => x.StartOfWeek).ToList();
            _ableToAddToNextWeek = sortedCards.LastOrDefault()?.IsClosed != true && sortedCards.LastOrDefault()?.IsApproved != true;
        }
        catch (Exception ex)
        {
            NotificationService.ShowException(ex, ConnectivityService, LocalizationService);
        }
    }

    /// <summary>
    /// Runs on each form update. It refreshes the contiguous-time warning, recomputes Save in edit
    /// mode, and blanks any Start or Stop whose calendar date is in _disabledDates, showing an
    /// error for each one blanked.
    /// </summary>
    private void OnFormChanged(object obj)
    {
        CheckMaxContiguousWarning();

        if (_isEditing)
        {
            // Save stays enabled only while the snapshot and live form are not equal according to
            // AddTimeForm's Equals.
            _enableSave = !_editTimeCardFormContext.Equals(_timeCardFormContext);
        }

        if (_timeCardFormContext.Start != null && _disabledDates.Any(d => d.Date == _timeCardFormContext.Start.Value.Date))
        {
            NotificationService.ShowError(L(_existingApprovalDateErrorMessage));
            _timeCardFormContext.Start = null;
        }
        if (_timeCardFormContext.Stop != null && _disabledDates.Any(d => d.Date == _timeCardFormContext.Stop.Value.Date))
        {
            NotificationService.ShowError(L(_existingApprovalDateErrorMessage));
            _timeCardFormContext.Stop = null;
        }
    }

    /// <summary>
    /// On first render it yields for one millisecond and then calls the JavaScript function
    /// makeDateInputsReadOnly on the rendered page.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            await Task.Delay(1);
            await js.InvokeVoidAsync("makeDateInputsReadOnly");
        }
    }

    /// <summary>
    /// For a new meal break it sets the date from WorkDate, clears the time and assigns the
    /// meal-break cost code. For an existing one it takes the date part of the record's StartTime
    /// (falling back to WorkDate, then today) and keeps the full StartTime as MealBreakTime, of
    /// which MealBreakStart uses only the time of day.
    /// </summary>
    private void SetupForMealBreak()
    {
        _timeCardFormContext.CostCodeText = L("Meal Break");
        _clockOutText = L("End Break");

        if (_originalTimeRecord == null)
        {
            _titleText = L("Add Meal Break");
            _timeCardFormContext.IsMealBreak = _isMealBreak;
            // WorkDate is non-null on this path because _isMealBreak with no original record
            // requires it.
            _timeCardFormContext.MealBreakDate = WorkDate!.Value;
            _timeCardFormContext.MealBreakTime = null;
            _timeCardFormContext.CostCodeId = Constants.MealBreakCostCodeGuid;
        }
        else
        {
            _titleText = L("Edit Meal Break");
            _timeCardFormContext.IsMealBreak = _isMealBreak;
            _timeCardFormContext.MealBreakDate = _originalTimeRecord.StartTime ?? WorkDate ?? DateTime.Today;
            _timeCardFormContext.MealBreakDate = _timeCardFormContext.MealBreakDate.Date;
            _timeCardFormContext.MealBreakTime = _originalTimeRecord.StartTime;
            _timeCardFormContext.CostCodeId = _originalTimeRecord.CostCodeId;
        }
    }

    /// <summary>
    /// Copies the stored record into the form through the same handlers the pickers use. Location
    /// is applied before cost code because HandleLocationSelected clears the cost code when the
    /// location changes, and the cost code is then set from the record.
    /// </summary>
    private void SetupForEdit()
    {
        _titleText = L("Edit Time");
        _originalTimeRecord = TimeCardDataService.GetLocalById(TimeRecordGuid.Value);
        if (_originalTimeRecord == null)
        {
            // If the record is not found locally the form stays blank, and _isMealBreak then
            // follows WorkDate.
            return;
        }
        if (_originalTimeRecord.LocationId != null)
        {
            // The location is loaded only for records that have a StartTime.
            if (_originalTimeRecord.StartTime != null)
            {
                HandleLocationSelected(_originalTimeRecord.LocationId.Value);
            }
        }
        // The cost code is loaded unless it equals this specific Guid.
        if (_originalTimeRecord.CostCodeId != new Guid("3e7ce3dd-ca59-4878-840b-fca2abb43411"))
        {
            HandleCostCodeSelected(new List<Guid> { _originalTimeRecord.CostCodeId });
        }
        if (_originalTimeRecord.Equipments?.Any() == true)
        {
            HandleEquipmentSelected(_originalTimeRecord.Equipments.Select(x => x.EquipmentId).ToList());
        }
        if (_originalTimeRecord.StartTime != null)
        {
            _timeCardFormContext.Start = _originalTimeRecord.StartTime.Value;
        }
        // A stop marked as a virtual punch is not shown; otherwise a real StopTime turns the
        // clock-out switch on and fills Stop.
        if (!_originalTimeRecord.StopIsVirtualPunch)
        {
            if (_originalTimeRecord.StopTime != null)
            {
                _timeCardFormContext.IsClockOutOn = true;
                _timeCardFormContext.Stop = _originalTimeRecord.StopTime;
            }
        }
        _timeCardFormContext.Comments = _originalTimeRecord?.Comments;
        // Clears the modified flags the handlers' NotifyFieldChanged calls set, so the loaded
        // values do not count as user edits.
        _editContext.MarkAsUnmodified();
    }

    private void SetupStaticText()
    {
        _changedText = L("Changed");
        _titleText = L("Add Time");
        _clockOutText = L("Clock out");
    }

    private void SetupFieldIdentifiers()
    {
        _selectedLocationFieldIdentifier = _editContext.Field(nameof(AddTimeForm.LocationId));
        _selectedCostCodeFieldIdentifier = _editContext.Field(nameof(AddTimeForm.CostCodeId));
        _selectedEquipmentsFieldIdentifier = _editContext.Field(nameof(AddTimeForm.EquipmentList));
        _stopFieldIdentifier = _editContext.Field(nameof(AddTimeForm.Stop));
    }

    /// <summary>
    /// Puts MaxTimeSpan and the period bounds on the form, because the validation attributes can
    /// only read the form instance.
    /// </summary>
    private void SetupContextValidationFields()
    {
        _timeCardFormContext.MaxTimeSpan = AppPrefsService.MaxTimeSpan;
        _timeCardFormContext.TimeCardStartDate = TimeCardStartDate;
        _timeCardFormContext.TimeCardEndDate = TimeCardEndDate;
    }

    /// <summary>
    /// The warning is shown only when Stop has no validation message, so it never appears alongside
    /// the max-span error. With MaxContiguousTimeBlock 12, a 06:00 start and a 19:00 stop give 13
    /// hours and show it; a missing start or stop hides it.
    /// </summary>
    private void CheckMaxContiguousWarning()
    {
        if (!_editContext.GetValidationMessages(_stopFieldIdentifier).Any())
        {
            var punchTime = _isMealBreak ? _timeCardFormContext.MealBreakStart : _timeCardFormContext.Start;

            if (punchTime.HasValue && _timeCardFormContext.Stop.HasValue)
            {
                var timespan = (_timeCardFormContext.Stop.Value - punchTime.Value).TotalHours;
                _showContiguousTimeBlockWarning = timespan > AppPrefsService.MaxContiguousTimeBlock;
            }
            else
            {
                _showContiguousTimeBlockWarning = false;
            }
        }
        else
        {
            _showContiguousTimeBlockWarning = false;
        }
    }

    /// <summary>
    /// Picking a different location clears the cost code, because cost codes are chosen per
    /// location. Meal breaks keep their fixed cost code, and picking the same location again keeps
    /// the current one. If the location cannot be fetched, LocationText becomes null and the button
    /// shows its placeholder.
    /// </summary>
    private void HandleLocationSelected(Guid locationId)
    {
        if (locationId != _timeCardFormContext.LocationId && !_isMealBreak)
        {
            _timeCardFormContext.CostCodeText = null;
            _timeCardFormContext.CostCodeId = null;
        }
        _timeCardFormContext.LocationId = locationId;
        _timeCardFormContext.LocationText = NativeDataService.FetchLocation(locationId)?.Name;
        _editContext.NotifyFieldChanged(_selectedLocationFieldIdentifier);
    }

    /// <summary>
    /// Builds the button text from the first matching name, plus "..." when more than one matches.
    /// For example, three selected items show "FirstName...", and an empty selection gives null, so
    /// the placeholder returns. Names follow the order of FetchAllEquipment, not the order of
    /// selection.
    /// </summary>
    private void HandleEquipmentSelected(List<Guid> selectedEquipment)
    {
        _timeCardFormContext.EquipmentList = selectedEquipment;
        var equipmentNames = NativeDataService.FetchAllEquipment().Where(x => 
        {
            var equipmentId = x.Id;
            return selectedEquipment.Contains(equipmentId);
        }).Select(x => x.Name).ToList();
        _timeCardFormContext.EquipmentText = selectedEquipment.Any() ? equipmentNames.FirstOrDefault() + (equipmentNames.Count > 1 ? "..." : string.Empty) : null;
        _editContext.NotifyFieldChanged(_selectedEquipmentsFieldIdentifier);
        CheckIfEquipmentChanged(selectedEquipment);
    }

    /// <summary>
    /// In edit mode the selection counts as changed if the counts differ or either list has an id
    /// the other lacks. For example, an original {A, B} against a selection {A, C} has equal
    /// counts, but C is new, so it counts as changed. When adding, the flag is always false.
    /// </summary>
    private void CheckIfEquipmentChanged(List<Guid> selectedEquipment)
    {
        if (_originalTimeRecord is not null)
        {
            if (_originalTimeRecord.Equipments.Count != selectedEquipment.Count)
            {
                _hasEquipmentChanged = true;
            }
            else
            {
                var originalEquipmentList = _originalTimeRecord.Equipments.Select(x => x.EquipmentId).ToList();
                var selectedEqExist = selectedEquipment.Except(originalEquipmentList).Any();
                var unselectedEqExist = originalEquipmentList.Except(selectedEquipment).Any();
                _hasEquipmentChanged = selectedEqExist || unselectedEqExist;
            }
        }
        else
        {
            _hasEquipmentChanged = false;
        }
        StateHasChanged();
    }

    /// <summary>
    /// An empty selection is ignored and leaves the current cost code as it is; otherwise only the
    /// first id is used.
    /// </summary>
    private void HandleCostCodeSelected(List<Guid> selectedCostCode)
    {
        if (selectedCostCode.Count > 0)
        {
            var guid = selectedCostCode.FirstOrDefault();
            _timeCardFormContext.CostCodeId = guid;
            _timeCardFormContext.CostCodeText = NativeDataService.FetchCostCode(guid)?.Description;
            _editContext.NotifyFieldChanged(_selectedCostCodeFieldIdentifier);
        }
    }

    /// <summary>
    /// Turning clock-out on prefills Stop one minute after Start, or after the meal-break start
    /// when Start is empty, so 08:00 gives 08:01. Turning it off, or having no start, sets Stop to
    /// null.
    /// </summary>
    private async Task OnClockOutChanged()
    {
        var startTime = _timeCardFormContext.Start ?? _timeCardFormContext.MealBreakStart;
        _timeCardFormContext.Stop = _timeCardFormContext.IsClockOutOn && startTime.HasValue
            ? startTime.Value.AddMinutes(1)
            : (DateTime?) null;

        if (_timeCardFormContext.IsClockOutOn)
        {
            // The Stop picker is newly shown at this point, so the read-only JavaScript call is
            // repeated after a short yield.
            await Task.Delay(1);
            await js.InvokeVoidAsync("makeDateInputsReadOnly");
        }

        StateHasChanged();
    }

    /// <summary>
    /// For example, if today falls inside the period, start may be picked up to 23:59 today. For a
    /// past period the limit is 23:59 on TimeCardEndDate's day.
    /// </summary>
    private void CalculateStartMax()
    {
        if (DateTime.Today >= TimeCardStartDate && DateTime.Today <= TimeCardEndDate)
        {
            _startMax = DateTime.Today.AddDays(1).AddMinutes(-1);
        }
        else
        {
            _startMax = TimeCardEndDate.AddDays(1).AddMinutes(-1);
        }
    }

    /// <summary>
    /// For normal time, Stop ranges from Start (or the period start) to Start plus MaxTimeSpan
    /// hours. For meal breaks it ranges from WorkDate to the meal-break start plus MaxTimeSpan, or
    /// to the last second of the day after MealBreakDate when no time is set yet. For example, a
    /// 22:00 start with MaxTimeSpan 16 gives 14:00 the next day. A maximum past TimeCardEndDate is
    /// pulled back to TimeCardEndDate unless the next week is open.
    /// </summary>
    private void CalculateStopMaxAndMin()
    {
        if (!_isMealBreak)
        {
            _stopMin = _timeCardFormContext.Start.HasValue ? _timeCardFormContext.Start.Value : TimeCardStartDate;

            if (_timeCardFormContext.Start.HasValue)
            {
                var max = _timeCardFormContext.Start.Value.AddHours(AppPrefsService.MaxTimeSpan);
                _stopMax = max > TimeCardEndDate && !_ableToAddToNextWeek ? TimeCardEndDate : max;
            }
            else
            {
                _stopMax = TimeCardEndDate;
            }
        }
        else
        {
            _stopMin = WorkDate.Value;
            if (_timeCardFormContext.MealBreakTime.HasValue)
            {
                var max = _timeCardFormContext.MealBreakStart.Value.AddHours(AppPrefsService.MaxTimeSpan);
                _stopMax = max > TimeCardEndDate && !_ableToAddToNextWeek ? TimeCardEndDate : max;
            } 
            else
            {
                var max = _timeCardFormContext.MealBreakDate.AddDays(2).AddSeconds(-1);
                _stopMax = max > TimeCardEndDate && !_ableToAddToNextWeek ? TimeCardEndDate : max;
            }
        }

        _timeCardFormContext.MinStopTime = _stopMin;
        _timeCardFormContext.MaxStopTime = _stopMax;
    }

    /// <summary>
    /// Re-checks connectivity, since it may have dropped after the page loaded. Records of type
    /// AutoLunch or AutoLunchWithTimes go through a direct update; everything else goes through the
    /// punch calculator. Navigation back to /timecard, replacing the history entry, happens whether
    /// or not the send succeeded; failures only show a notification.
    /// </summary>
    private async Task OnValidSubmit()
    {
        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowWarning(_offlineAddEditErrorMessage);
            return;
        }

        this.LoaderService.Show();
        StateHasChanged();
        if (_originalTimeRecord?.Type is TimeRecordType.AutoLunch or TimeRecordType.AutoLunchWithTimes)
        {
            await SubmitAutoLunch();
        }
        else
        {
            await SubmitTimeRecord();
        }
        LoaderService.Hide();
        StateHasChanged();
        NavigationManager.NavigateTo("/timecard", false, true);
    }

    /// <summary>
    /// The calculator receives the original record (null when adding) and the new one, and produces
    /// the change set to send. The policyRowKey it returns is what OnSubmitCompleted waits on.
    /// </summary>
    private async Task SubmitTimeRecord()
    {
        var changeSet = PunchCalculatorService.Calculate(EmployeeGuid, _originalTimeRecord, BuildTimeRecordFromForm());
        try
        {
            var response = await PunchDataService.SendPunchChanges(changeSet);
            await OnSubmitCompleted(response.policyRowKey);
        }
        catch (Exception ex)
        {
            OnSubmitError(ex);
        }
    }

    /// <summary>
    /// Keeps the original record id and stores the type as AutoLunchWithTimes, whichever auto-lunch
    /// type it had before.
    /// </summary>
    private async Task SubmitAutoLunch()
    {
        var timeRecord = BuildTimeRecordFromForm();
        timeRecord.TimeRecordId = _originalTimeRecord?.TimeRecordId;
        timeRecord.Type = TimeRecordType.AutoLunchWithTimes;
        try
        {
            var guid = await TimeCardDataService.UpdateTimeRecord(EmployeeGuid, timeRecord);
            await OnSubmitCompleted(guid);
        }
        catch (Exception ex)
        {
            OnSubmitError(ex);
        }
    }

    private void OnSubmitError(Exception exception)
    {
        NotificationService!.ShowException(exception, ConnectivityService, LocalizationService);
    }

    /// <summary>
    /// Picks a reference time from Start, then the meal-break start, then Stop. If all are empty it
    /// throws, and the caller's catch reports the exception through OnSubmitError. A false result
    /// from PolicyWaiter shows "Unable to update".
    /// </summary>
    private async Task OnSubmitCompleted(Guid policyRowKey)
    {
        var punchTime = _timeCardFormContext?.Start ?? _timeCardFormContext?.MealBreakStart ?? _timeCardFormContext?.Stop;
        if (punchTime == null)
        {
            throw new Exception();
        }

        var updated = await PolicyWaiter.WaitForTimeCards(EmployeeGuid, (DateTime)punchTime, policyRowKey, PolicyDataService, AppPrefsService);
        if (!updated)
        {
            NotificationService!.ShowError("Unable to update");
        }
    }

    /// <summary>
    /// Trims the comment, so whitespace-only text becomes an empty string. A missing cost code
    /// becomes Guid.Empty, and a null EquipmentList is replaced on the form itself with an empty
    /// list. StartTime uses MealBreakStart for meal breaks and Start otherwise.
    /// </summary>
    private TimeRecord BuildTimeRecordFromForm()
    {
        string finalComment = string.IsNullOrWhiteSpace(_timeCardFormContext.Comments) ? string.Empty : _timeCardFormContext.Comments.Trim();

        Guid costCodeId = Guid.Empty;
        if (_timeCardFormContext.CostCodeId != null)
        {
            costCodeId = _timeCardFormContext.CostCodeId.Value;
        }

        _timeCardFormContext.EquipmentList ??= new();

        return new TimeRecord
        {
            LocationId = _timeCardFormContext.LocationId,
            CostCodeId = costCodeId,
            Equipments = _timeCardFormContext.EquipmentList.Select(id => new TimeRecordEquipment(id)).ToList(),
            Comments = finalComment,
            StartTime = _isMealBreak ? _timeCardFormContext.MealBreakStart : _timeCardFormContext.Start,
            StopTime = _timeCardFormContext.Stop
        };
    }

    /// <summary>
    /// Every visible string passes through this helper, with args forwarded to Localize.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    /// <summary>
    /// Uses the same navigation as after a submit, with no save.
    /// </summary>
    private void OnClose()
    {
        NavigationManager.NavigateTo("/timecard", false, true);
    }

    /// <summary>
    /// Detaches _onFieldChangedHandler from the EditContext's OnFieldChanged event.
    /// </summary>
    public void Dispose()
    {
        _editContext.OnFieldChanged -= _onFieldChangedHandler;
    }
}
