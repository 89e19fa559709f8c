/*
 * Renders a week of timesheet days as a Telerik panel bar, building the render tree by hand. Each
 * day's header shows its label, an Approved tag and the day total, and its content lists the day's
 * records with edit and delete controls that depend on permissions and on approval and pay-period
 * state. Deleting uses shared state: a record's Delete button stores the record in _recordToDelete
 * and shows a confirmation dialog. The dialog's Delete button runs ExecuteDeleteCommand, which
 * reads that record, calls the remote delete, waits for policy processing and asks the parent to
 * reload through RefreshDataRequest. Editing navigates to an edit page after a connectivity check.
 */
using Fabric.Blazor.UI.Pages.Shared;
using Fabric.Blazor.UI.Pages.Shared.Time;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Timesheet;
using Fabric.Services.Data.Timesheet.Dto;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.ViewModels;
using static Fabric.ViewModels.Timesheet.TimesheetWeekOverview;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Analytics = Fabric.Services.AnalyticsService;

namespace Fabric.Blazor.UI.Pages.Timesheet;

public class TimesheetWeekSummaryPanelBar : ComponentBase
{
    /// <summary>
    /// The message goes through L before CheckConnectivityAndNotify shows it as a warning.
    /// </summary>
    private const string OfflineEditingErrorMessage = "Your device needs to be online to add/edit or delete time, please try again when you have an Internet connection.";

    /// <summary>
    /// Added as a bare attribute on every element this component builds itself, so style rules
    /// scoped by that attribute also apply to the hand-built markup.
    /// </summary>
    private const string CssScope = "b-dub9g7je5q";

    /// <summary>
    /// Holds the record picked by a Delete button from the moment the dialog opens until the user
    /// confirms. Cancel clears it, and ExecuteDeleteCommand reads it with a null-forgiving
    /// operator, so the dialog must only become visible after this is set.
    /// </summary>
    private TimesheetRecord? _recordToDelete;
    /// <summary>
    /// Bound to the dialog's Visible parameter; VisibleChanged writes back here when the dialog
    /// closes itself, such as on an overlay click.
    /// </summary>
    private bool _isDeleteDialogVisible;

    [Inject] private IUserPermissionService UserPermissionService { get; set; } = null!;
    [Inject] private IPolicyRemoteDataProvider PolicyDataService { get; set; } = null!;
    [Inject] private ITimesheetRemoteDataProvider TimesheetRemoteDataProvider { get; set; } = null!;
    [Inject] private ILoaderService LoaderService { get; set; } = null!;
    [Inject] private IConnectivityService ConnectivityService { get; set; } = null!;
    [Inject] private ISessionService SessionService { get; set; } = null!;
    [Inject] private IAnalyticsService AnalyticsService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;
    [Inject] private IAppPrefsService AppPrefsService { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// Passed to the panel bar as its Data, so each TimesheetDay is one panel item rendered through
    /// the header and content templates.
    /// </summary>
    [Parameter, EditorRequired]
    public List<TimesheetDay> Days { get; set; } = [];

    /// <summary>
    /// When true, no record shows edit or delete controls, whatever the user's permissions.
    /// </summary>
    [Parameter, EditorRequired]
    public bool IsPayPeriodClosed { get; set; }

    /// <summary>
    /// When true, no record in the week shows edit or delete controls, whatever the user's
    /// permissions.
    /// </summary>
    [Parameter, EditorRequired]
    public bool IsWeekApproved { get; set; }

    /// <summary>
    /// Appended to the edit URL as the sourceTab query value.
    /// </summary>
    [Parameter]
    public TimesheetTabs SourceTab { get; set; }

    /// <summary>
    /// Supplied by an ancestor; it shows the offline warning and the error raised when policy
    /// processing after a delete fails.
    /// </summary>
    [CascadingParameter]
    private TelerikNotification NotificationService { get; set; } = null!;

    /// <summary>
    /// Compared with the current session's employee id in ExecuteDeleteCommand, to tag the delete
    /// analytics as Self or Other.
    /// </summary>
    [Parameter, EditorRequired]
    public Guid EmployeeGuid { get; set; }

    /// <summary>
    /// Both ends are formatted as yyyy-MM-dd path segments of the edit URL.
    /// </summary>
    [Parameter, EditorRequired]
    public (DateOnly start, DateOnly end) DateRange { get; set; }

    /// <summary>
    /// Invoked after every delete that gets past the connectivity check, whether or not the remote
    /// call returned a status, so the parent can reload Days.
    /// </summary>
    [Parameter]
    public EventCallback RefreshDataRequest { get; set; }

    /// <summary>
    /// Set once in OnInitialized with localized text and shown in the delete dialog.
    /// </summary>
    private string _dialogTitle = "";
    private string _dialogBody = "";

    /// <summary>
    /// Renders the panel bar and then the delete dialog as a sibling, so the dialog exists even
    /// when Days is empty. Sequence numbers are fixed constants at each call site, as Blazor's
    /// diffing expects. Each helper keeps its own numeric range, so any new call needs its own
    /// fixed number that is unique within its builder.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikPanelBar>(0);
        builder.AddComponentParameter(1, "Class", "no-selection-panelbar");
        builder.AddComponentParameter(2, "Data", (IEnumerable<object>)Days);
        builder.AddComponentParameter(3, "OnItemRender", new Action<PanelBarItemRenderEventArgs>(OnItemRenderHandler));
        // The first binding supplies the item header template, and the second names Items as the
        // child field and supplies the content template. Both templates get the item as object,
        // and the render helpers cast it back to TimesheetDay.
        builder.AddAttribute(4, "PanelBarBindings", (RenderFragment)(bindings =>
        {
            bindings.OpenComponent<PanelBarBinding>(5);
            bindings.AddAttribute(6, "HeaderTemplate", (RenderFragment<object>)(context => header => RenderDayHeader(header, context)));
            bindings.CloseComponent();
            bindings.AddMarkupContent(7, "\n        ");
            bindings.OpenComponent<PanelBarBinding>(8);
            bindings.AddComponentParameter(9, "ItemsField", "Items");
            bindings.AddAttribute(10, "ContentTemplate", (RenderFragment<object>)(context => content => RenderDayContent(content, context)));
            bindings.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\n\n");

        RenderDeleteDialog(builder);
    }

    /// <summary>
    /// An item that is not a TimesheetDay renders nothing. Otherwise this renders the day label, an
    /// Approved tag when the day is approved, and the day's total hours.
    /// </summary>
    private void RenderDayHeader(RenderTreeBuilder builder, object context)
    {
        if (context is not TimesheetDay day)
        {
            return;
        }

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "time-card-day");
        builder.AddAttribute(22, CssScope);

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "time-card-day-item-group");
        builder.AddAttribute(25, CssScope);

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "time-card-day-item");
        builder.AddAttribute(28, CssScope);
        builder.AddContent(29, day.DayDisplay);
        builder.CloseElement();

        if (day.IsApproved)
        {
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "time-card-sub-header-approved");
            builder.AddAttribute(32, CssScope);
            builder.OpenElement(33, "strong");
            builder.AddAttribute(34, CssScope);
            builder.AddContent(35, L("Approved"));
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.AddMarkupContent(36, "\n                        ");

        builder.OpenComponent<TimeCardHoursHorizontal>(37);
        builder.AddComponentParameter(38, "Value", day.TotalHours);
        // The total is greyed only when the day total is zero and every record's break hours are
        // zero. A day with no records and a zero total is greyed too, because All returns true on
        // an empty list.
        builder.AddComponentParameter(39, "DoGrey", new Func<bool>(() =>
            day.TotalHours.IsZeroTotalTime && day.TimesheetRecords.All(x => x.BreakHours.IsZeroTotalTime)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderDayContent(RenderTreeBuilder builder, object context)
    {
        // Days without records render no content; OnItemRenderHandler also drops their expand
        // icon.
        if (context is not TimesheetDay day || day.TimesheetRecords.Count <= 0)
        {
            return;
        }

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "day-wrapper");
        builder.AddAttribute(52, CssScope);

        foreach (var timesheetRecord in day.TimesheetRecords)
        {
            RenderRecord(builder, day, timesheetRecord);
        }

        builder.CloseElement();
    }

    private void RenderRecord(RenderTreeBuilder builder, TimesheetDay day, TimesheetRecord timesheetRecord)
    {
        // Edit needs the add/edit permission and a saved record (one with a TimesheetId). The pay
        // period must be open and neither the day nor the week may be approved; if any check
        // fails, the edit control is disabled.
        var canEdit = UserPermissionService.CanAddAndEditTimeCards
                      && timesheetRecord.TimesheetId.HasValue
                      && !IsPayPeriodClosed
                      && !day.IsApproved
                      && !IsWeekApproved;

        builder.OpenComponent<TimeRecordHeader<TimesheetRecord>>(60);
        builder.AddComponentParameter(61, "Value", timesheetRecord);
        builder.AddComponentParameter(62, "LocationDisplay", timesheetRecord.LocationDisplay);
        builder.AddComponentParameter(63, "CostCodeDisplay", timesheetRecord.CostCodeDisplay);
        builder.AddComponentParameter(64, "CanEdit", canEdit);
        builder.AddComponentParameter(65, "EditClicked", EventCallback.Factory.Create<TimesheetRecord>(this, OnEditClicked));
        builder.AddAttribute(66, "TimeDisplayTemplate", (RenderFragment)(time =>
        {
            time.OpenComponent<TimeCardHoursHorizontal>(67);
            // Break records show their break hours; every other type shows TotalHours.
            time.AddComponentParameter(68, "Value", timesheetRecord.Type == TimeRecordType.Break
                ? timesheetRecord.BreakHours
                : timesheetRecord.TotalHours);
            time.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(69, "\n                            ");

        builder.OpenComponent<TimeRecordComments>(70);
        builder.AddComponentParameter(71, "Comments", timesheetRecord.Comments);
        builder.CloseComponent();
        builder.AddMarkupContent(72, "\n                            ");

        // The expandable details panel takes its header from RenderRecordPanelHeader and shows a
        // breakdown of regular, two overtime tiers and break hours.
        builder.OpenComponent<DetailsPanelBar>(73);
        builder.AddAttribute(74, "PanelHeaderTemplate", (RenderFragment)(header => RenderRecordPanelHeader(header, day, timesheetRecord)));
        builder.AddAttribute(75, "PanelContentTemplate", (RenderFragment)(content =>
        {
            content.OpenComponent<TimeCardHoursBreakdown>(76);
            content.AddComponentParameter(77, "RegularHours", timesheetRecord.RegularHours);
            content.AddComponentParameter(78, "Overtime1Hours", timesheetRecord.OT1Hours);
            content.AddComponentParameter(79, "Overtime2Hours", timesheetRecord.OT2Hours);
            content.AddComponentParameter(80, "BreakHours", timesheetRecord.BreakHours);
            content.AddComponentParameter(81, "ShouldRenderYellowBackground", true);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderRecordPanelHeader(RenderTreeBuilder builder, TimesheetDay day, TimesheetRecord timesheetRecord)
    {
        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "totalhours-panelbar-header panelbar-header-custom");
        builder.AddAttribute(92, CssScope);

        // Uses the same conditions as canEdit, but with the delete permission in place of the
        // add/edit one.
        if (timesheetRecord.TimesheetId.HasValue
            && UserPermissionService.CanDeleteTimeRecords
            && !IsPayPeriodClosed
            && !day.IsApproved
            && !IsWeekApproved)
        {
            builder.OpenElement(93, "div");
            // Stops the click on Delete from also being handled by the enclosing panel header.
            builder.AddEventStopPropagationAttribute(94, "onclick", true);
            builder.AddAttribute(95, CssScope);
            builder.OpenComponent<TelerikButton>(96);
            builder.AddComponentParameter(97, "ThemeColor", "primary");
            builder.AddComponentParameter(98, "FillMode", "solid");
            // Opens the confirmation dialog directly; the connectivity check for this path happens
            // only on confirmation, inside ExecuteDeleteCommand.
            builder.AddComponentParameter(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteButtonHandler(timesheetRecord)));
            builder.AddAttribute(100, "ChildContent", (RenderFragment)(text => text.AddContent(101, L("Delete"))));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "punch-totals");
        builder.AddAttribute(104, CssScope);
        builder.OpenComponent<TimeCardHoursHorizontal>(105);
        // The header total uses TotalHoursWithBreak, while the record line above shows BreakHours
        // or TotalHours depending on type.
        builder.AddComponentParameter(106, "Value", timesheetRecord.TotalHoursWithBreak);
        builder.AddComponentParameter(107, "PretextLabelClass", "font-12");
        builder.AddComponentParameter(108, "TimeLabelClass", "font-20");
        builder.AddComponentParameter(109, "ValueLabelClass", "font-30");
        builder.AddComponentParameter(110, "PrefixText", L("Total"));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderDeleteDialog(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikDialog>(120);
        builder.AddComponentParameter(121, "Width", "320px");
        builder.AddComponentParameter(122, "ShowCloseButton", false);
        builder.AddComponentParameter(123, "CloseOnOverlayClick", true);
        builder.AddComponentParameter(124, "FocusedElementSelector", ".none");
        builder.AddComponentParameter(125, "Visible", _isDeleteDialogVisible);
        // An overlay click hides the dialog through this callback but leaves _recordToDelete set;
        // the next Delete click overwrites it.
        builder.AddComponentParameter(126, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) =>
        {
            _isDeleteDialogVisible = value;
        }));
        builder.AddAttribute(127, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(128, "h3");
            content.AddAttribute(129, CssScope);
            content.AddContent(130, _dialogTitle);
            content.CloseElement();
            content.AddMarkupContent(131, "\n        ");

            content.OpenElement(132, "div");
            content.AddAttribute(133, "class", "dialog-content");
            content.AddAttribute(134, CssScope);
            content.AddContent(135, _dialogBody);
            content.CloseElement();
            content.AddMarkupContent(136, "\n        ");

            content.OpenElement(137, "div");
            content.AddAttribute(138, "class", "dialog-action-button-row");
            content.AddAttribute(139, CssScope);

            content.OpenComponent<TelerikButton>(140);
            content.AddComponentParameter(141, "ThemeColor", "light");
            content.AddComponentParameter(142, "FillMode", "solid");
            // Cancel both hides the dialog and forgets the pending record.
            content.AddComponentParameter(143, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                _isDeleteDialogVisible = false;
                _recordToDelete = null;
            }));
            content.AddAttribute(144, "ChildContent", (RenderFragment)(text => text.AddContent(145, L("Cancel"))));
            content.CloseComponent();
            content.AddMarkupContent(146, "\n            ");

            content.OpenComponent<TelerikButton>(147);
            content.AddComponentParameter(148, "ThemeColor", "primary");
            content.AddComponentParameter(149, "FillMode", "solid");
            // Wrapped as a Task-returning callback, so Blazor re-renders once the async delete
            // finishes as well as after its synchronous start.
            content.AddComponentParameter(150, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ExecuteDeleteCommand)));
            content.AddAttribute(151, "ChildContent", (RenderFragment)(text => text.AddContent(152, L("Delete"))));
            content.CloseComponent();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Localizing here rather than in field initializers is needed because injected services are
    /// assigned only after construction.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        _dialogTitle = L("Delete Time?");
        _dialogBody = L("Are you sure you want to delete this? Deleting time cannot be undone.");
    }

    /// <summary>
    /// Runs once per panel item; a day with zero records gets the no-expand-icon class, and any
    /// other item is left unchanged.
    /// </summary>
    private void OnItemRenderHandler(PanelBarItemRenderEventArgs args)
    {
        if (args.Item is TimesheetDay { TimesheetRecords.Count: <= 0 })
        {
            args.Class = "no-expand-icon";
        }
    }

    /// <summary>
    /// When offline, this shows a warning and does not navigate. When online, it builds the path
    /// from the record's TimesheetId and both range dates plus the source tab. forceLoad false
    /// keeps navigation inside the running app instead of reloading the page.
    /// </summary>
    private void OnEditClicked(TimesheetRecord record)
    {
        if (!CheckConnectivityAndNotify())
        {
            return;
        }

        var url = $"/timesheet/{record.TimesheetId}/{DateRange.start:yyyy-MM-dd}/{DateRange.end:yyyy-MM-dd}/edit-time?sourceTab={SourceTab}";
        Navigation.NavigateTo(url, forceLoad: false);
    }

    /// <summary>
    /// Checks connectivity before opening the confirmation dialog, then delegates to
    /// DeleteButtonHandler.
    /// </summary>
    private void OnDeleteButtonClick(TimesheetRecord timesheetRecord)
    {
        if (!CheckConnectivityAndNotify())
        {
            return;
        }

        DeleteButtonHandler(timesheetRecord);
    }

    /// <summary>
    /// The record must be stored before the dialog opens, because the confirm button reads it.
    /// StateHasChanged queues a render so the dialog's Visible parameter picks up the new value.
    /// </summary>
    private void DeleteButtonHandler(TimesheetRecord deleteRequest)
    {
        _recordToDelete = deleteRequest;
        _isDeleteDialogVisible = true;

        StateHasChanged();
    }

    /// <summary>
    /// Hides the dialog and captures the pending record first. Analytics are recorded before the
    /// connectivity check, so offline attempts are still counted. When offline, it returns with the
    /// dialog hidden, no refresh requested and _recordToDelete still set.
    /// </summary>
    private async Task ExecuteDeleteCommand()
    {
        _isDeleteDialogVisible = false;
        var recordToDelete = _recordToDelete!;

        AnalyticsService.Tap(Analytics.Feature.PunchDeletePunch, Analytics.Property.PunchDetail);
            
        if (SessionService.CurrentSession.EmployeeId == EmployeeGuid)
        {
            AnalyticsService.Custom(Analytics.Feature.PunchDelete, Analytics.Property.PunchDetail, Analytics.Value.Self);
        }
        else
        {
            AnalyticsService.Custom(Analytics.Feature.PunchDelete, Analytics.Property.PunchDetail, Analytics.Value.Other);
        }

        if (!CheckConnectivityAndNotify())
        {
            // needs to be online to proceed
            return;
        }

        LoaderService.Show();

        // TimesheetId!.Value relies on Delete buttons appearing only for records with a
        // TimesheetId.
        var singleResult = await TimesheetRemoteDataProvider.DeleteTimesheetRecord(recordToDelete.TimesheetId!.Value);

        // A null status skips the policy wait, but the parent refresh below still runs.
        if (singleResult != null)
        {
            await OnSubmitComplete([singleResult]);
        }
            
        // The refresh runs before the loader is hidden, so the loader stays visible while the
        // parent reloads.
        await RefreshDataRequest.InvokeAsync();
        LoaderService.Hide();
    }

    private async Task OnSubmitComplete(IEnumerable<TimeRecordStatusDto> statuses)
    {
        // The statuses are turned into a list for PolicyWaiter; a false result shows an error
        // notification and nothing else.
        if (!await PolicyWaiter.WaitForTimesheets(AppPrefsService, PolicyDataService, statuses.ToList()))
        {
            NotificationService.ShowError("Unable to update");
        }
    }

    /// <summary>
    /// Get a localized string
    /// </summary>
    /// <param name="s">the string to be localized</param>
    /// <param name="args">the arguments passed to suppot format based strings</param>
    private string L(string s, params object[] args)
    {
        // args are forwarded for format placeholders; every call in this component passes none.
        return LocalizationService.Localize(s, args);
    }

    private bool CheckConnectivityAndNotify()
    {
        // Connectivity is read once per check; a false result makes each caller return without
        // navigating or deleting.
        bool connectivity = ConnectivityService.HasConnectivity;

        if (!connectivity)
        {
            // The null-conditional call skips the warning when no notification component is
            // cascaded, but the method still returns false.
            NotificationService?.ShowWarning(L(OfflineEditingErrorMessage));
            return false;
        }

        return true;
    }
}
