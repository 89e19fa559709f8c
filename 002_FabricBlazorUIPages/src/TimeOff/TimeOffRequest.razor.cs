/*
 * Drives a screen for viewing, creating, approving, denying or canceling one employee time-off
 * request, built in code as a Blazor render tree around Telerik form, picker, button and dialog
 * components. OnInitializedAsync copies the Request and PlanBalance parameters into a private view
 * model and an EditContext; the render methods read that model plus a set of visibility and
 * balance flags. Date, weekend and hours handlers update the model and keep the net balance and
 * its error flag current, using a captured TimeOffRequestDailyHours child that owns the per-day
 * hours. Submit, approve, cancel and deny each call the remote provider behind a loader. Each ends
 * by notifying the user and invoking OnClose, whose bool argument tells the parent whether to
 * reload.
 */
using Fabric.Base;
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services;
using Fabric.Services.Data.TimeOff;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Fabric.Blazor.UI.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Fabric.Blazor.UI.Pages.TimeOff;
public class TimeOffRequest : ComponentBase
{
    #region Inject
    [Inject] ILoaderService LoaderService { get; set; }
    [Inject] INativeDataService NativeDataService { get; set; }
    [Inject] IUserPermissionService UserPermissionService { get; set; }
    [Inject] ITimeOffRemoteDataProvider TimeOffRemoteDataProvider { get; set; }
    [Inject] IConnectivityService ConnectivityService { get; set; }
    [Inject] IAnalyticsService AnalyticsService { get; set; }
    [Inject] IAppPrefsService AppPrefsService { get; set; }
    [Inject] ILocalizationService LocalizationService { get; set; }
    #endregion

    #region Parameters
    [Parameter]
    public Model.DataObjects.TimeOff.EmployeeRequest Request { get; set; } = new();

    [Parameter]
    public PlanBalance PlanBalance { get; set; }

    [Parameter]
    public EventCallback<bool> OnClose { get; set; }
    #endregion Parameters

    #region CascadingParameters
    [CascadingParameter] 
    private TelerikNotification NotificationService { get; set; }
    #endregion

    #region Fields
    /// <summary>
    /// Error codes matched against the Code field of the server's JSON error body when a submit
    /// fails; each maps to its own error dialog text in ExecuteSaveCommand.
    /// </summary>
    private const int InactiveEmployeeCode = 100;
    private const int NegativeBalanceCode = 101;
    private const int ClosedPayPeriodCode = 102;
    private const int OverlappingRequestCode = 103;

    /// <summary>
    /// The request's defining characteristics that will display on this page.
    /// </summary>
    private TimeOffRequestViewModel _viewModel = new ();
    private PlanBalance _planBalance = new();
    /// <summary>
    /// Picker bounds start five years either side of the component's construction time. Only
    /// _maxEndDate and _minStartDate are narrowed later, by DateChangeHandler, to a three-month
    /// window around the other date.
    /// </summary>
    private DateTime _minStartDate = DateTime.Now.AddYears(-5);
    private DateTime _minEndDate = DateTime.Now.AddYears(-5);
    private DateTime _maxStartDate = DateTime.Now.AddYears(5);
    private DateTime _maxEndDate = DateTime.Now.AddYears(5);
    /// <summary>
    /// Visibility flags for the three dialogs that BuildRenderTree always renders; setting one to
    /// true and re-rendering opens that dialog.
    /// </summary>
    private bool _isErrorDialogVisible;
    private bool _isCancelDialogVisible;
    private bool _isDenyDialogVisible;
    private bool _isFormValid = true;
    private string _denyComments = "";
    /// <summary>
    /// Title and body are shared by all three dialogs and stored unlocalized; the dialog content
    /// methods pass them through L at render time.
    /// </summary>
    private string _dialogTitle = "";
    private string _dialogBody = "";
    private string _title = "";
    private bool _isExistingRequest;
    private DayOfWeek _startDayOfWeek;
    private bool _isInvalidBalance;
    private double _initialNetBalance;
    private double _initialTotalHours;
    /// <summary>
    /// Raw AvailableBalance minus TotalHours, set by GetNetAvailableBalance and shown on the card,
    /// even when the value GetNetAvailableBalance returns is 0.
    /// </summary>
    private double _netAvailableDisplayBalance;
    private EditContext _editContext;
    /// <summary>
    /// Set by GetNetAvailableBalance when the raw net balance is negative and the plan forbids
    /// negative balances; it unhides the inline error label and flags the card.
    /// </summary>
    private bool _showNetAvailableBalanceError;
    /// <summary>
    /// Reference captured when the daily-hours child renders; it stays null until then.
    /// </summary>
    private TimeOffRequestDailyHours _timeOffRequestsDailyHours;

    /// <summary>
    /// Computed on each read, so the text follows the localization service's current language.
    /// </summary>
    private string _couldNotSaveErrorText => L("There was a problem. Changes were not saved.");
    private string _approveSuccessMessage => L("Request Approved");
    private string _submitSuccessMessage => L("Request Submitted");
    private string _cancelSuccessMessage => L("Request Canceled");
    private string _denySuccessMessage => L("Request Denied");

    /// <summary>
    /// Looked up from locally cached employees; either one may be null when no match is found, and
    /// the render code uses ?. on both.
    /// </summary>
    private Employee _employee { get; set; }
    private Employee _approver { get; set; }
    #endregion

    #region Lifecycle
    protected override Task OnInitializedAsync()
    {
        // Existing requests start from the sum of their dates' hours, e.g. dates of 8, 8 and 4
        // hours give 20; a new request with no dates starts at 8 hours.
        _initialTotalHours = Request.Dates.Count > 0 ? Request.Dates.Sum(x => x.DurationInHours) : 8;

        _viewModel = new TimeOffRequestViewModel()
        {
            StartDate = Request.StartDateTime,
            EndDate = Request.EndDateTime,
            IncludeWeekends = Request.IncludeWeekends,
            Comments = Request.Comments,
            DisabledDates = UpdateDisabledDates(),
            PlanAllowsPartialDays = PlanBalance.PlanAllowsPartialDayRequests,
            PlanAllowsNegativeBalance = PlanBalance.PlanAllowsNegativeBalance,
            AvailableBalance = PlanBalance.AvailableBalance,
            ApproverComments = Request.ApproverComments,
            ApprovalDate = Request.ApprovalDate,
            CreatedDate = Request.CreatedDate,
            IsNoAccrual = PlanBalance.AccrualMethod == AccrualMethod.NONE,
            Status = Request.Status.ToString(),
            TotalHours = _initialTotalHours,
            EmployeeGuid = PlanBalance.EmployeeGuid
        };

        // Must run after the view model is assigned, because GetNetAvailableBalance reads
        // AvailableBalance, TotalHours and the plan flags from it and also sets the display
        // balance and error flag that the card reads.
        _viewModel.NetAvailableBalance = GetNetAvailableBalance();

        // Built over the view model so the DataAnnotationsValidator in the form checks its
        // Required, MaxLength and ValidBalance attributes.
        _editContext = new EditContext(_viewModel);
        _editContext.OnFieldChanged += (_, _) =>
        {
            // Any field change re-validates the whole model, so an invalid NetAvailableBalance
            // also disables the Request button through _isFormValid.
            _isFormValid = _editContext.Validate();
            StateHasChanged();
        };

        // A request with saved dates is treated as existing; this makes the date pickers read-only
        // and switches the comment and button layouts.
        _isExistingRequest = Request.Dates.Count > 0;
        _startDayOfWeek = AppPrefsService.StartDayOfWeek;
        _employee = NativeDataService.FetchAllEmployees().FirstOrDefault(x => x.EmployeeId == Request.EmployeeGuid);
        // The approver lookup is skipped when no approver id is set, or when the id is Guid.Empty,
        // leaving _approver null so the decision card shows no name.
        _approver = Request.ApproverApplicationUserId is null || Request.ApproverApplicationUserId == Guid.Empty ? null :
            NativeDataService.FetchAllEmployees().FirstOrDefault(x =>
            x.EmployeeId == Request.ApproverApplicationUserId);
        _title = $"{L("Request")}: {_employee?.FormatName(AppPrefsService)}";

        return base.OnInitializedAsync();
    }
    #endregion

    #region Layout
    /// <summary>
    /// Sequence numbers are fixed literals so Blazor can diff renders; helper methods wrap their
    /// output in regions so their own numbering can restart at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", _title);
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
        // Backing out closes with false, so the parent does not reload its data.
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, () => OnClose.InvokeAsync(false)));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "main-window-content-div");

        builder.OpenComponent<TimeOffRequestCard>(6);
        builder.AddComponentParameter(7, "PlanBalance", PlanBalance);
        // The card gets the current total, existing-request flag, displayed net balance and error
        // flag, so it re-renders whenever the handlers change those values.
        builder.AddComponentParameter(8, "TotalHoursFromParent", _viewModel.TotalHours);
        builder.AddComponentParameter(9, "ViewRequestFromParent", _isExistingRequest);
        builder.AddComponentParameter(10, "NetAvailableBalanceFromParent", _netAvailableDisplayBalance);
        builder.AddComponentParameter(11, "IsInvalidBalance", _showNetAvailableBalanceError);
        builder.CloseComponent();

        builder.OpenComponent<TelerikForm>(12);
        builder.AddComponentParameter(13, "EditContext", _editContext);
        builder.AddComponentParameter(14, "ButtonsLayout", FormButtonsLayout.Center);
        builder.AddComponentParameter(15, "AutoComplete", "false");
        // Adding DataAnnotationsValidator here makes the Telerik form enforce the attributes on
        // TimeOffRequestViewModel.
        builder.AddAttribute(16, "FormValidation", (RenderFragment)(validation =>
        {
            validation.OpenComponent<DataAnnotationsValidator>(0);
            validation.CloseComponent();
        }));
        builder.AddAttribute(17, "FormItems", (RenderFragment)RenderFormItems);
        builder.AddAttribute(18, "FormButtons", (RenderFragment)RenderFormButtons);
        builder.CloseComponent();

        // Each dialog gets a setter lambda as VisibleChanged, so closing it by overlay click
        // writes false back into its flag.
        RenderDialog(builder, 19, _isErrorDialogVisible, value => _isErrorDialogVisible = value, RenderErrorDialogContent);
        RenderDialog(builder, 20, _isCancelDialogVisible, value => _isCancelDialogVisible = value, RenderCancelDialogContent);
        RenderDialog(builder, 21, _isDenyDialogVisible, value => _isDenyDialogVisible = value, RenderDenyDialogContent);

        builder.CloseElement();
    }

    private void RenderFormItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormItem>(0);
        // The start picker binds to StartDate and reports changes under the key "StartDate", which
        // DateChangeHandler uses to pick its branch.
        builder.AddAttribute(1, "Template", (RenderFragment)(item => RenderDateInput(item, "form-group start-date-input",
            "startDate", L("Choose start day"), _minStartDate, _maxStartDate, _viewModel.StartDate, "StartDate",
            () => _viewModel.StartDate, () => _viewModel.StartDate)));
        builder.CloseComponent();

        builder.OpenComponent<FormItem>(2);
        // The end picker passes the key "EndDate", so any value other than "StartDate" takes
        // DateChangeHandler's end-date branch.
        builder.AddAttribute(3, "Template", (RenderFragment)(item => RenderDateInput(item, "form-group end-date-input",
            "endDate", L("Choose end day"), _minEndDate, _maxEndDate, _viewModel.EndDate, "EndDate",
            () => _viewModel.EndDate, () => _viewModel.StartDate)));
        builder.CloseComponent();

        builder.OpenComponent<FormItem>(4);
        builder.AddAttribute(5, "Template", (RenderFragment)(item =>
        {
            item.OpenElement(0, "label");
            item.AddAttribute(1, "class", "error-message");
            // The label stays in the tree at all times; only the hidden attribute toggles with the
            // balance error flag.
            item.AddAttribute(2, "hidden", !_showNetAvailableBalanceError);
            item.AddContent(3, L(_viewModel.NetAvailableBalanceError));
            item.CloseElement();
        }));
        builder.CloseComponent();

        // The weekend checkbox is only offered while creating a request; changing it regenerates
        // the day list through IncludeWeekendsHandler.
        if (!_isExistingRequest)
        {
            builder.OpenComponent<FormItem>(6);
            builder.AddAttribute(7, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(0, "div");
                item.AddAttribute(1, "class", "form-group include-weekends-checkbox");
                item.OpenElement(2, "label");
                item.AddContent(3, L("Include weekends"));
                item.CloseElement();
                item.OpenComponent<TelerikCheckBox<bool>>(4);
                item.AddComponentParameter(5, "Id", "includeWeekends");
                item.AddComponentParameter(6, "Value", _viewModel.IncludeWeekends);
                item.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, IncludeWeekendsHandler));
                item.AddComponentParameter(8, "ValueExpression", (Expression<Func<bool>>)(() => _viewModel.IncludeWeekends));
                item.AddComponentParameter(9, "Enabled", !_isExistingRequest);
                item.CloseComponent();
                item.CloseElement();
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<FormItem>(8);
        builder.AddAttribute(9, "Template", (RenderFragment)(item =>
        {
            item.OpenComponent<TimeOffRequestDailyHours>(0);
            item.AddComponentParameter(1, "IsExistingRequest", _isExistingRequest);
            item.AddComponentParameter(2, "PlanAllowsPartialDays", PlanBalance.PlanAllowsPartialDayRequests);
            // The child receives the Request object itself, so for an existing request it can show
            // the saved dates.
            item.AddComponentParameter(3, "Request", Request);
            item.AddComponentParameter(4, "StartDayOfWeek", _startDayOfWeek);
            // The child reports each new total through TotalHoursHandler, which recomputes the net
            // balance.
            item.AddComponentParameter(5, "TotalHoursChanged", EventCallback.Factory.Create<double>(this, TotalHoursHandler));
            // The captured reference lets the date and weekend handlers regenerate the week groups
            // and lets ExecuteSaveCommand read the final per-day dates.
            item.AddComponentReferenceCapture(6, component => _timeOffRequestsDailyHours = (TimeOffRequestDailyHours)component);
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormItem>(10);
        builder.AddAttribute(11, "Template", (RenderFragment)RenderCommentsTemplate);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders a labelled date picker with its validation message. The input key is passed through
    /// to DateChangeHandler. The picker is disabled for existing requests, and it uses the model's
    /// DisabledDates to block weekends when they are excluded.
    /// </summary>
    private void RenderDateInput(RenderTreeBuilder builder, string cssClass, string id, string label, DateTime min,
        DateTime max, DateTime value, string input, Expression<Func<DateTime>> valueExpression,
        Expression<Func<DateTime>> validationFor)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "for", id);
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.OpenComponent<TelerikDatePicker<DateTime>>(5);
        builder.AddComponentParameter(6, "Min", min);
        builder.AddComponentParameter(7, "Max", max);
        builder.AddComponentParameter(8, "Id", id);
        builder.AddComponentParameter(9, "DisabledDates", _viewModel.DisabledDates);
        builder.AddComponentParameter(10, "Value", value);
        // The new date goes to DateChangeHandler rather than straight into the model, so the
        // paired date can be clamped first.
        builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, d => DateChangeHandler(d, input)));
        builder.AddComponentParameter(12, "ValueExpression", valueExpression);
        builder.AddComponentParameter(13, "Format", "MM/dd/yyyy");
        builder.AddComponentParameter(14, "Enabled", !_isExistingRequest);
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<DateTime>>(15);
        builder.AddComponentParameter(16, "For", validationFor);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// For an existing request this renders a read-only card: the request comments if any, then the
    /// created date and the employee's name and number. For a new request it renders an optional
    /// comment box. Approved and Denied requests then get a decision card below.
    /// </summary>
    private void RenderCommentsTemplate(RenderTreeBuilder builder)
    {
        if (_isExistingRequest)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "comment-card-div");
            if (!string.IsNullOrWhiteSpace(_viewModel.Comments))
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "comment-header-div");
                builder.AddContent(4, L("Request Comments"));
                builder.AddContent(5, ":");
                builder.CloseElement();
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "comment-body-div");
                builder.OpenElement(8, "i");
                builder.OpenElement(9, "strong");
                builder.AddContent(10, _viewModel.Comments);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenComponent<ValidationMessage<string>>(11);
                // The validation message reports the 250-character MaxLength rule on Comments.
                builder.AddComponentParameter(12, "For", (Expression<Func<string>>)(() => _viewModel.Comments));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "comment-footer-div");
            builder.AddContent(15, L("Requested"));
            builder.AddContent(16, ": ");
            builder.AddContent(17, _viewModel.CreatedDate.ToString("M/d/yyyy"));
            builder.AddMarkupContent(18, "<br>");
            builder.AddContent(19, _employee?.FormatName(AppPrefsService));
            builder.AddContent(20, " - ");
            builder.AddContent(21, _employee?.EmployeeNumber);
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "create-request-comment");
            builder.OpenElement(24, "label");
            builder.AddContent(25, L("Comments (optional)"));
            builder.CloseElement();
            builder.OpenComponent<TelerikTextBox>(26);
            // The 250-character limit matches the MaxLength attribute on Comments, so typed text
            // cannot exceed what validation allows.
            builder.AddComponentParameter(27, "MaxLength", 250);
            builder.AddComponentParameter(28, "FillMode", "flat");
            builder.AddComponentParameter(29, "Value", _viewModel.Comments);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _viewModel.Comments = value));
            builder.AddComponentParameter(31, "ValueExpression", (Expression<Func<string>>)(() => _viewModel.Comments));
            builder.CloseComponent();
            builder.CloseElement();
        }

        // Status holds the enum name from Request.Status, so it is compared to the enum's ToString
        // output.
        if (_viewModel.Status == RequestStatus.Approved.ToString())
        {
            RenderDecisionCard(builder, 32, "approved-card-div", L("Request Approved"), L("Approved"));
        }

        if (_viewModel.Status == RequestStatus.Denied.ToString())
        {
            RenderDecisionCard(builder, 33, "denied-card-div", L("Request Denied"), L("Denied"));
        }
    }

    /// <summary>
    /// Shows the approver's decision with comments, date and approver.
    /// </summary>
    private void RenderDecisionCard(RenderTreeBuilder builder, int sequence, string headerClass, string header, string footerLabel)
    {
        // The caller's sequence number opens a region, so the card's inner numbers do not collide
        // with the surrounding comment template.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "comment-card-div");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", headerClass);
        builder.AddContent(4, header);
        builder.AddContent(5, ":");
        builder.CloseElement();

        if (!string.IsNullOrWhiteSpace(_viewModel.ApproverComments))
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "comment-body-div");
            builder.OpenElement(8, "i");
            builder.OpenElement(9, "strong");
            builder.AddContent(10, _viewModel.ApproverComments);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "comment-footer-div");
        builder.AddContent(13, footerLabel);
        builder.AddContent(14, ": ");
        // ApprovalDate is nullable; when it is null the footer shows only the label and separator.
        builder.AddContent(15, _viewModel.ApprovalDate?.ToString("M/d/yyyy"));
        builder.AddMarkupContent(16, "<br>");
        builder.AddContent(17, _approver?.FormatName(AppPrefsService));
        builder.AddContent(18, " - ");
        builder.AddContent(19, _approver?.EmployeeNumber);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Picks one of four button layouts. A new request gets Discard and Request. An approved
    /// request gets Cancel Request and Return. A pending request gets Cancel Request, plus Deny and
    /// Approve when the viewer may approve. Any other status gets only Return.
    /// </summary>
    private void RenderFormButtons(RenderTreeBuilder builder)
    {
        var closeCallback = EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClose.InvokeAsync(false));
        // Cancel Request first opens the confirmation dialog; the cancel call happens only from
        // that dialog's confirm button.
        var cancelRequestCallback = EventCallback.Factory.Create<MouseEventArgs>(this, () => CancelRequestDialogHandler(true));

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "request-buttons-div");

        if (!_isExistingRequest)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dual-buttons-div");
            RenderButton(builder, 4, "grow-button", "base", closeCallback, L("Discard"));
            builder.OpenComponent<TelerikButton>(5);
            builder.AddComponentParameter(6, "Class", "grow-button");
            // Enabled follows _isFormValid, which only the EditContext field-changed handler
            // updates.
            builder.AddComponentParameter(7, "Enabled", _isFormValid);
            builder.AddComponentParameter(8, "ButtonType", ButtonType.Submit);
            builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteSaveCommand));
            builder.AddComponentParameter(10, "ThemeColor", "primary");
            builder.AddComponentParameter(11, "FillMode", "solid");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Request"))));
            builder.CloseComponent();
            builder.CloseElement();
        }
        else if (_viewModel.Status == "Approved")
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "dual-buttons-div");
            RenderButton(builder, 15, "grow-button", "base", cancelRequestCallback, L("Cancel Request"));
            builder.CloseElement();
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "dual-buttons-div");
            RenderButton(builder, 18, "grow-button", "primary", closeCallback, L("Return"));
            builder.CloseElement();
        }
        else if (_viewModel.Status == "Pending")
        {
            // A viewer may approve someone else's request with the approve-for-others permission,
            // or their own request with the self-approval permission.
            var canApprove =
                (_viewModel.EmployeeGuid != AppPrefsService.EmployeeGuid && UserPermissionService.CanRequestAndApproveTimeOffForOthers) ||
                (_viewModel.EmployeeGuid == AppPrefsService.EmployeeGuid && UserPermissionService.CanApproveTimeOffForSelf);

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "dual-buttons-div");
            RenderButton(builder, 21, "grow-button", "base", cancelRequestCallback, L("Cancel Request"));
            if (canApprove)
            {
                RenderButton(builder, 22, "request-deny-button grow-button", "warning",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => DenyRequestDialogHandler(true)), L("Deny"));
            }
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "approve-button-div");
            if (canApprove)
            {
                RenderButton(builder, 25, "grow-button", "primary",
                    EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteApproveCommand), L("Approve"));
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "dual-buttons-div");
            RenderButton(builder, 28, "grow-button", "primary", closeCallback, L("Return"));
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Wraps one solid Telerik button in a region at the caller's sequence number; a null cssClass
    /// omits the Class parameter, which the dialog buttons rely on.
    /// </summary>
    private void RenderButton(RenderTreeBuilder builder, int sequence, string cssClass, string themeColor,
        EventCallback<MouseEventArgs> onClick, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikButton>(0);
        if (cssClass != null)
        {
            builder.AddComponentParameter(1, "Class", cssClass);
        }
        builder.AddComponentParameter(2, "OnClick", onClick);
        builder.AddComponentParameter(3, "ThemeColor", themeColor);
        builder.AddComponentParameter(4, "FillMode", "solid");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders a fixed-width dialog without a close button; it closes by overlay click or by a
    /// content button that clears the visibility flag.
    /// </summary>
    private void RenderDialog(RenderTreeBuilder builder, int sequence, bool visible, Action<bool> visibleChanged,
        RenderFragment dialogContent)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TelerikDialog>(0);
        builder.AddComponentParameter(1, "Width", "320px");
        builder.AddComponentParameter(2, "ShowCloseButton", false);
        builder.AddComponentParameter(3, "CloseOnOverlayClick", true);
        builder.AddComponentParameter(4, "FocusedElementSelector", ".none");
        builder.AddComponentParameter(5, "Visible", visible);
        builder.AddComponentParameter(6, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visibleChanged));
        builder.AddAttribute(7, "DialogContent", dialogContent);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderErrorDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, L(_dialogTitle));
        builder.CloseElement();
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dialog-content");
        builder.AddContent(4, L(_dialogBody));
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "dialog-action-button-row");
        // Fix only hides the dialog, leaving the form as it was so the user can change dates or
        // hours and submit again.
        RenderButton(builder, 7, null, "primary", EventCallback.Factory.Create<MouseEventArgs>(this, ErrorDialogHandler), L("Fix"));
        builder.CloseElement();
    }

    private void RenderCancelDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, L(_dialogTitle));
        builder.CloseElement();
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dialog-content");
        builder.AddContent(4, L(_dialogBody));
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "dialog-action-button-row");
        // Dismiss only closes the dialog; the cancel call runs only from the Cancel Request
        // button.
        RenderButton(builder, 7, null, "light",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => CancelRequestDialogHandler(false)), L("Dismiss"));
        RenderButton(builder, 8, null, "primary",
            EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteCancelCommand), L("Cancel Request"));
        builder.CloseElement();
    }

    private void RenderDenyDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, L(_dialogTitle));
        builder.CloseElement();
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "dialog-content");
        builder.AddContent(4, L(_dialogBody));
        builder.OpenComponent<TelerikTextBox>(5);
        builder.AddComponentParameter(6, "MaxLength", 250);
        builder.AddComponentParameter(7, "FillMode", "flat");
        builder.AddComponentParameter(8, "Value", _viewModel.DenyComments);
        // Typed text is kept in DenyComments and copied into Request.ApproverComments only when
        // Deny is confirmed.
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _viewModel.DenyComments = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "dialog-action-button-row");
        RenderButton(builder, 12, null, "light",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => DenyRequestDialogHandler(false)), L("Cancel"));
        RenderButton(builder, 13, null, "primary",
            EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteDenyCommand), L("Deny"));
        builder.CloseElement();
    }
    #endregion

    /// <summary>
    /// Indirectly stores the total hours on the employee's request so the running hours difference can be calculated.
    /// </summary>
    /// <param name="newTotalHours"></param>
    void TotalHoursHandler(double newTotalHours)
    {
        _viewModel.TotalHours = newTotalHours;
        _viewModel.NetAvailableBalance = GetNetAvailableBalance();
    }

    /// <summary>
    /// Sets one date and keeps the range ordered and within three months. Example: choosing a start
    /// of March 10 sets the end limit to June 10; an end of July 1 is pulled back to June 10, and
    /// an end before March 10 becomes March 10. The end branch mirrors this with a start limit
    /// three months back.
    /// </summary>
    private async Task DateChangeHandler(DateTime value, string input)
    {
        if (input == "StartDate")
        {
            _viewModel.StartDate = value;
            _maxEndDate = value.AddMonths(3);

            if (_viewModel.EndDate > _maxEndDate)
            {
                _viewModel.EndDate = _maxEndDate;
            }

            if (_viewModel.StartDate > _viewModel.EndDate)
            {
                _viewModel.EndDate = _viewModel.StartDate;
            }
        }
        else
        {
            _viewModel.EndDate = value;
            _minStartDate = value.AddMonths(-3);

            if (_viewModel.StartDate < _minStartDate)
            {
                _viewModel.StartDate = _minStartDate;
            }

            if (_viewModel.EndDate < _viewModel.StartDate)
            {
                _viewModel.StartDate = _viewModel.EndDate;
            }
        }

        // The daily-hours child is rebuilt for the clamped range before the balance is recomputed,
        // so the child can report the new total hours.
        await _timeOffRequestsDailyHours?.RegenerateWeekGroupList(_viewModel.StartDate, _viewModel.EndDate,
            _viewModel.IncludeWeekends);
        _viewModel.NetAvailableBalance = GetNetAvailableBalance();
    }

    /// <summary>
    /// Stores the choice, rebuilds the disabled weekend dates for the pickers, then regenerates the
    /// child's day list for the current range.
    /// </summary>
    private async Task IncludeWeekendsHandler(bool value)
    {
        _viewModel.IncludeWeekends = value;
        _viewModel.DisabledDates = UpdateDisabledDates();

        await _timeOffRequestsDailyHours?.RegenerateWeekGroupList(_viewModel.StartDate, _viewModel.EndDate,
            _viewModel.IncludeWeekends);
    }

    private void ErrorDialogHandler()
    {
        _isErrorDialogVisible = false;
    }

    /// <summary>
    /// The title and body are set only when the dialog opens; closing it leaves them as they are,
    /// since only the visible dialog shows them.
    /// </summary>
    public void CancelRequestDialogHandler(bool visible)
    {
        if (visible)
        {
            _dialogTitle = "Cancel Request?";
            _dialogBody = "Canceling a request cannot be undone.";
        }

        _isCancelDialogVisible = visible;
    }

    public void DenyRequestDialogHandler(bool visible)
    {
        if (visible)
        {
            _dialogTitle = "Deny Request?";
            _dialogBody = "Message (optional)";
        }

        _isDenyDialogVisible = visible;
    }

    /// <summary>
    /// When weekends are excluded, collects every Saturday and Sunday from five years before today
    /// to five years after, matching the default picker range. This comes to roughly a thousand
    /// dates. When weekends are included the list is empty. It also clears the list held by the
    /// current view model before returning a new one.
    /// </summary>
    List<DateTime> UpdateDisabledDates()
    {
        var disabledDates = new List<DateTime>();
        _viewModel.DisabledDates.Clear();
        if (_viewModel.IncludeWeekends == false)
        {
            for (var day = DateTime.Today; day >= DateTime.Today.AddYears(-5); day = day.AddDays(-1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                {
                    disabledDates.Add(day);
                }
            }

            for (var day = DateTime.Today; day <= DateTime.Today.AddYears(5); day = day.AddDays(1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                {
                    disabledDates.Add(day);
                }
            }
        }

        return disabledDates;
    }

    /// <summary>
    /// Computes the raw net balance (AvailableBalance minus TotalHours), stores it for display and
    /// sets the error flag, then returns the value used for validation. Example: 40 available and
    /// 48 requested gives -8. With partial days and accrual, it returns 0 if negatives are allowed
    /// and -8 otherwise. With no accrual it returns 0. In all other cases it returns -8.
    /// </summary>
    double GetNetAvailableBalance()
    {
        var availableBalanceResult = _viewModel.AvailableBalance - _viewModel.TotalHours;
        _netAvailableDisplayBalance = availableBalanceResult;

        // The error flag is raised only for a negative result on a plan that forbids negative
        // balances; zero is accepted.
        if (_netAvailableDisplayBalance < 0 && !_viewModel.PlanAllowsNegativeBalance)
        {
            _showNetAvailableBalanceError = true;
        }
        else
        {
            _showNetAvailableBalanceError = false;
        }

        if (_viewModel.PlanAllowsPartialDays && _viewModel.IsNoAccrual == false)
        {
            if (_viewModel.PlanAllowsNegativeBalance)
            {
                return 0;
            }
            return availableBalanceResult;
        }

        if (_viewModel.IsNoAccrual)
        {
            return 0;
        }
        return availableBalanceResult;
    }

    /// <summary>
    /// Looks up the localized text for s through the localization service, passing any format
    /// arguments along.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    /// <summary>
    /// Validates NetAvailableBalance against the plan flag on the view model that owns it, reached
    /// through ValidationContext.ObjectInstance. The value passes when it is zero or more, or when
    /// the plan allows negative balances. Otherwise the error uses the model's
    /// NetAvailableBalanceError text.
    /// </summary>
    public class ValidBalanceAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var timeOffVm = (TimeOffRequestViewModel)validationContext.ObjectInstance;

            if ((double)value >= 0 || timeOffVm.PlanAllowsNegativeBalance)
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(timeOffVm.NetAvailableBalanceError);
        }
    }

    /// <summary>
    /// Form model built in OnInitializedAsync from the request and plan balance. It holds both
    /// editable inputs and read-only display values, and its annotations drive the form's
    /// validation.
    /// </summary>
    class TimeOffRequestViewModel
    {
        [Required]
        public DateTime StartDate { get; set; }


        [Required]
        public DateTime EndDate { get; set; }

        public bool IncludeWeekends { get; set; }

        [MaxLength(250, ErrorMessage = "Max character length of 250")]
        public string Comments { get; set; }

        public bool PlanAllowsPartialDays { get; set; }

        public bool PlanAllowsNegativeBalance { get; set; }

        public double AvailableBalance { get; set; }

        public string DenyComments { get; set; }

        public string ApproverComments { get; set; }

        public DateTime? ApprovalDate { get; set; }

        public bool IsNoAccrual { get; set; }

        public double TotalHours { get; set; }

        public DateTime CreatedDate { get; set; }

        [ValidBalance]
        public double NetAvailableBalance { get; set; }

        public string Status { get; set; }

        public Guid? EmployeeGuid { get; set; }

        /// <summary>
        /// Dates the pickers refuse to select; the list is empty when weekends are included.
        /// </summary>
        public List<DateTime> DisabledDates { get; set; } = new List<DateTime>();

        public string NetAvailableBalanceError = "Plan does not allow balance to go negative";
    }

    /// <summary>
    /// Shape of the JSON error body read from a failed submit; Code is compared with the code
    /// constants above.
    /// </summary>
    private class InvalidRequestResponse
    {
        public string Message { get; set; }
        public int Code { get; set; }
    }

    /// <summary>
    /// Displays user notification and then closes the screen.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="color"></param>
    /// <param name="refreshData"></param>
    /// <returns></returns>
    private async Task CloseAndShowNotification(string message, string color, bool refreshData)
    {
        // The toast closes after 5000 ms. OnClose then receives refreshData, so the parent reloads
        // only after a successful change.
        NotificationService.Show(new NotificationModel
        {
            Text = message,
            ThemeColor = color,
            CloseAfter = 5000
        });
        await OnClose.InvokeAsync(refreshData);
    }

    private void HandleDataServiceError(Exception e)
    {
        // Turns an exception into a user notification, using the connectivity and localization
        // services for the message.
        NotificationService.ShowException(e, ConnectivityService, LocalizationService);
    }

    #region SaveRequest

    /// <summary>
    /// Logs analytics, stops with a warning when offline, then builds a new request from the view
    /// model and the daily-hours child and submits it. Success or a rejected response closes the
    /// screen with a toast. A server error with a known code opens the error dialog and keeps the
    /// screen open.
    /// </summary>
    private async Task ExecuteSaveCommand()
    {
        var analyticsEvent = Fabric.Services.AnalyticsService.Value.TimeoffPlan;
        try
        {
            // The plan type is mapped to the analytics enum value of the same name; if that fails,
            // the default TimeoffPlan event is kept and the plan is logged.
            analyticsEvent = (Fabric.Services.AnalyticsService.Value)PlanBalance.PlanType.EnumValueOf(typeof(Fabric.Services.AnalyticsService.Value));
        }
        catch (Exception)
        {
            var logHost = LogHost.Default;
            logHost.Info($"TORD:Unrecognized plan type:{PlanBalance}");
        }
            
        AnalyticsService.Custom(
            Fabric.Services.AnalyticsService.Feature.TimeOffPlan,
            Fabric.Services.AnalyticsService.Property.Timeoff,
            analyticsEvent);

        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowConnectivityWarning(LocalizationService);
            // Offline submits send nothing and close without asking the parent to refresh.
            await OnClose.InvokeAsync(false);
            return;
        }

        // The total is formatted and parsed back with the invariant culture; a failed parse closes
        // the screen with the could-not-save message instead of submitting.
        var result = double.TryParse(_viewModel.TotalHours.ToString(System.Globalization.CultureInfo.InvariantCulture), out double resultHours);
        if (result == false)
        {
            LogHost.Default.Error("TORD:Could not convert TotalHours into double.");
            await CloseAndShowNotification(_couldNotSaveErrorText, "error", false);
            return;
        }

        // RequestId -1 and the PendingNotification status mark this as a new submission. Dates
        // come from the child's week groups, and both the creator and the modifier are set to the
        // signed-in user.
        var timeOffRequest = new Model.DataObjects.TimeOff.EmployeeRequest
        {
            Comments = _viewModel.Comments ?? "",
            CreatedByApplicationUserId = AppPrefsService.EmployeeGuid,
            CreatedDate = DateTime.Now,
            Dates = _timeOffRequestsDailyHours?.WeekGroupToDateModel(),
            EmployeeGuid = Request.EmployeeGuid,
            RequestId = -1,
            IncludeWeekends = _viewModel.IncludeWeekends,
            ModifiedByApplicationUserId = AppPrefsService.EmployeeGuid,
            ModifiedDate = DateTime.Now,
            PlanEmployeeId = Request.PlanEmployeeId,
            Status = RequestStatus.PendingNotification,
            TotalHours = resultHours
        };

        LoaderService.Show();
        try
        {
            var response = await TimeOffRemoteDataProvider.SubmitRequest(timeOffRequest);

            // A null response or a non-positive RequestId counts as a failed save, even though no
            // exception was thrown.
            if (response == null || response.RequestId <= 0)
            {
                LoaderService.Hide();
                await CloseAndShowNotification(_couldNotSaveErrorText, "error", false);
            }
            else
            {
                LoaderService.Hide();
                await CloseAndShowNotification(_submitSuccessMessage, "success", true);
            }
        }
        catch (Exception e)
        {
            LoaderService.Hide();
            LogHost.Default.Error($"TORD:{nameof(ExecuteSaveCommand)} failed ({(ConnectivityService.HasConnectivity ? "network ok" : "no network")})");
            // Only API errors raised by Refit get a dialog or notification; for other exceptions
            // the loader is hidden and the failure is logged.
            if (e.InnerException is Refit.ApiException ae)
            {
                bool requestHandled = false;

                /**
                 * Check for details in API's response content, which would indicate an error on server side.
                 * Display the relevant dialog for the server side error and set requestHandled to true. 
                 */
                string content = ae.Content;
                if (!string.IsNullOrEmpty(content))
                {
                    InvalidRequestResponse invalidRequestResponse = null;
                    try
                    {
                        // A body that is not valid JSON is logged and leaves
                        // invalidRequestResponse null, so the generic error path runs.
                        invalidRequestResponse = JsonConvert.DeserializeObject<InvalidRequestResponse>(content);
                    }
                    catch (JsonException)
                    {
                        LogHost.Default.Error("TORD:ExecuteSaveCommand:ParseFail)");
                    }

                    // The pattern matches whenever an error object was parsed. For example, a body
                    // whose Code is 103 opens the overlapping-request dialog, while an
                    // unrecognized code leaves requestHandled false.
                    if (invalidRequestResponse?.Code is { } responseCode)
                    {
                        switch (responseCode)
                        {
                            case InactiveEmployeeCode:
                                _dialogTitle = "Invalid request employee";
                                _dialogBody =
                                    "The selected employee is inactive.";
                                _isErrorDialogVisible = true;
                                requestHandled = true;
                                break;
                            case NegativeBalanceCode:
                                _dialogTitle = "Invalid request hours";
                                _dialogBody =
                                    "Plan does not allow balance to go negative";
                                _isErrorDialogVisible = true;
                                requestHandled = true;
                                break;
                            case ClosedPayPeriodCode:
                                _dialogTitle = "Invalid request dates";
                                _dialogBody =
                                    "Dates cannot be within a closed pay period.";
                                _isErrorDialogVisible = true;
                                requestHandled = true;
                                break;
                            case OverlappingRequestCode:
                                _dialogTitle = "Unable to submit request";
                                _dialogBody = "A request already exists in this time range.";
                                _isErrorDialogVisible = true;
                                requestHandled = true;
                                break;
                        }
                    }
                }

                // Show the error, if it wasn't handled above.
                if (!requestHandled)
                {
                    HandleDataServiceError(e);
                }

                // Needed because the dialog flags and texts changed inside the catch block and the
                // screen stays open.
                StateHasChanged();
            }
        }
    }
    #endregion
    #region CancelRequest
    /// <summary>
    /// Approves the request on the server. A true first result closes with success and a refresh,
    /// and a false one closes with the could-not-save message. An exception, including one from
    /// First on an empty result, is passed to HandleDataServiceError with the screen left open.
    /// </summary>
    private async void ExecuteApproveCommand()
    {
        AnalyticsService.Tap(
            Fabric.Services.AnalyticsService.Feature.TimeOff,
            Fabric.Services.AnalyticsService.Property.ApproveRequest);

        // intercept non connectivity attempt to avoid buttons locking
        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowConnectivityWarning(LocalizationService);
            return;
        }

        LoaderService.Show();
        try
        {
            var results =
                await TimeOffRemoteDataProvider.ChangeRequestStatus(Request, ChangeRequestOperation.Approve);
            LoaderService.Hide();
            if (results.First())
            {
                await CloseAndShowNotification(_approveSuccessMessage, "success", true);
            }
            else
            {
                // API returned an unsuccessful response to approve request.
                await CloseAndShowNotification(_couldNotSaveErrorText, "error", false);
            }
        }
        catch (Exception e)
        {
            LoaderService.Hide();
            HandleDataServiceError(e);
        }
    }
    /// <summary>
    /// Cancels the request on the server once the confirmation dialog's Cancel Request button is
    /// pressed. Its result handling matches approve, except that a failed result also clears the
    /// cancel dialog flag after the notification.
    /// </summary>
    private async void ExecuteCancelCommand()
    {
        AnalyticsService.Tap(
            Fabric.Services.AnalyticsService.Feature.TimeOff,
            Fabric.Services.AnalyticsService.Property.CancelRequest);

        // intercept non connectivity attempt to avoid buttons locking
        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowConnectivityWarning(LocalizationService);
            return;
        }

        LoaderService.Show();
        try
        {
            var results =
                await TimeOffRemoteDataProvider.ChangeRequestStatus(Request, ChangeRequestOperation.Cancel);
            LoaderService.Hide();
            if (results.First())
            {
                await CloseAndShowNotification(_cancelSuccessMessage, "success", true);
            }
            else
            {
                // API returned an unsuccessful response to cancel request.
                await CloseAndShowNotification(_couldNotSaveErrorText, "error", false);
                _isCancelDialogVisible = false;
            }
            StateHasChanged();
        }
        catch (Exception e)
        {
            LoaderService.Hide();
            HandleDataServiceError(e);
        }
    }
    #endregion
    #region DenyRequest
    /// <summary>
    /// Denies the request on the server, following the same connectivity check, loader and result
    /// handling as approve.
    /// </summary>
    private async void ExecuteDenyCommand()
    {
        AnalyticsService.Tap(
            Fabric.Services.AnalyticsService.Feature.TimeOff,
            Fabric.Services.AnalyticsService.Property.DenyRequest);

        // intercept non connectivity attempt to avoid buttons locking
        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowConnectivityWarning(LocalizationService);
            return;
        }

        // The optional message typed in the deny dialog is copied onto the shared Request object
        // before it is sent, so the server receives it as the approver's comments.
        Request.ApproverComments = _viewModel.DenyComments;

        LoaderService.Show();
        try
        {
            var results =
                await TimeOffRemoteDataProvider.ChangeRequestStatus(Request, ChangeRequestOperation.Deny);
            LoaderService.Hide();
            if (results.First())
            {
                await CloseAndShowNotification(_denySuccessMessage, "success", true);
            }
            else
            {
                // API returned an unsuccessful response to deny request.
                await CloseAndShowNotification(_couldNotSaveErrorText, "error", false);
            }
        }
        catch (Exception e)
        {
            LoaderService.Hide();
            HandleDataServiceError(e);
        }
    }
    #endregion
}
