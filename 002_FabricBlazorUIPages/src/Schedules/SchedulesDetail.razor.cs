/*
 * Shows the details of one schedule event as a Blazor component whose markup is built in code with
 * RenderTreeBuilder. During initialization CreateCards turns the Event parameter into private view
 * models: a summary card, an optional location and cost code card, and one card per task.
 * BuildRenderTree and its fragment helpers only read those models and the attachment window
 * fields. Buttons on the cards call handlers that record analytics and then open a maximized
 * Telerik window for an attachment, request directions to an address, or ask the cascaded host to
 * start a clock-in. The cards are built only during initialization, so a later change to Event
 * does not rebuild them.
 */
namespace Fabric.Blazor.UI.Pages.Schedules;

using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Extensions;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

public class SchedulesDetail : ComponentBase
{
    /// <summary>
    /// Cascaded from an ancestor and may be absent. Both clock-in handlers call it with ?., so when
    /// no host is cascaded a tap on Clock in does nothing.
    /// </summary>
    [CascadingParameter]
    protected IBlazorHostAccess? HostAccess { get; set; }

    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Read once by CreateCards in OnInitializedAsync. Every card, and the employee id passed to
    /// the attachment viewer, comes from it.
    /// </summary>
    [Parameter]
    public required ScheduleEvent Event { get; set; }

    [Inject]
    private INativeDataService _nativeDataService { get; set; } = null!;
    [Inject]
    private IConnectivityService _connectivityService { get; set; } = null!;
    [Inject]
    private IAnalyticsService _analyticsService { get; set; } = null!;
    [Inject]
    private ILocalizationService _localizationService { get; set; } = null!;
    [Inject]
    private Fabric.Services.Interfaces.IUserPermissionService _userPermissionService { get; set; } = null!;
    [Inject]
    private IAppPrefsService _appPrefsService { get; set; } = null!;
    [Inject]
    private Fabric.Services.Interfaces.IDirectionsService _directionsService { get; set; } = null!;

    /// <summary>
    /// Starts as an empty card so the field is never null. CreateCards replaces it before the first
    /// render.
    /// </summary>
    private SummaryCard _summary = new();
    /// <summary>
    /// Stays null when the event has no location and cost code, and BuildRenderTree then leaves the
    /// card out.
    /// </summary>
    private LocationAndCostCodeCard? _locationAndCostCode = null;
    private List<TaskCard> _tasks = [];
    private bool _isAttachmentWindowVisible = false;
    /// <summary>
    /// The attachment fields below are written only by HandleAttachmentButton and passed to
    /// SchedulesFileViewer inside the window. The extension stays null until the first attachment
    /// is tapped.
    /// </summary>
    private long _attachmentId;
    private string _atachmentFileExtension = null!;
    private Guid _attachmentEmployeeId;

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor can match frames between renders. Each
    /// optional block keeps its own number (7 for location, 8 for tasks), so showing or hiding one
    /// does not shift the others.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Details"));
        builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.AddComponentParameter(3, "Mode", NavigationBar.Modes.Back);
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "schedule-details-wrapper");
        builder.AddContent(6, RenderSummaryCard());

        if (_locationAndCostCode is not null)
        {
            builder.AddContent(7, RenderLocationAndCostCodeCard(_locationAndCostCode));
        }

        if (_tasks.Count > 0)
        {
            builder.AddContent(8, RenderTasks());
        }

        builder.CloseElement();

        builder.OpenComponent<TelerikWindow>(9);
        builder.AddComponentParameter(10, "Class", "no-padding-window standard-background-color");
        builder.AddComponentParameter(11, "State", WindowState.Maximized);
        builder.AddComponentParameter(12, "Visible", _isAttachmentWindowVisible);
        // Writes the window's own visibility changes back into the field, so the next render
        // passes the value the window last reported.
        builder.AddComponentParameter(13, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => { _isAttachmentWindowVisible = visible; }));
        builder.AddAttribute(14, "WindowContent", (RenderFragment)(content =>
        {
            content.OpenComponent<SchedulesFileViewer>(0);
            content.AddComponentParameter(1, "AttachmentId", _attachmentId);
            content.AddComponentParameter(2, "AtachmentFileExtension", _atachmentFileExtension);
            content.AddComponentParameter(3, "EmployeeId", _attachmentEmployeeId);
            // Lets the viewer close the window by clearing the same flag that
            // HandleAttachmentButton sets.
            content.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, () => { _isAttachmentWindowVisible = false; }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Has two layouts. A scheduler event gets a title with the date and time on one line. Any
    /// other event gets title, notes, date, time, status and duration as separate lines.
    /// </summary>
    private RenderFragment RenderSummaryCard() => builder =>
    {
        builder.OpenComponent<TelerikCard>(0);
        builder.AddComponentParameter(1, "Class", "card-list");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardBody>(0);
            card.AddComponentParameter(1, "Class", "standard-padding");
            card.AddAttribute(2, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenElement(0, "div");

                if (_summary.IsSchedulerEvent)
                {
                    body.AddContent(1, Div(_summary.Title, "summary-title"));
                    body.OpenElement(2, "div");
                    body.AddContent(3, _summary.Date);
                    // Non-breaking spaces keep a visible gap between date and time, because normal
                    // whitespace in the content would collapse.
                    body.AddContent(4, " \u00A0\u00A0\u00A0\u00A0 ");
                    body.AddContent(5, _summary.Time);
                    body.CloseElement();
                }
                else
                {
                    body.AddContent(6, Div(_summary.Title, "schedule-title"));
                    body.AddContent(7, Div(_summary.Notes));
                    body.AddContent(8, Div(_summary.Date));
                    body.AddContent(9, Div(_summary.Time));
                    body.AddContent(10, Div(_summary.Status));
                    body.AddContent(11, Div(_summary.Duration));
                }

                // For scheduler events, notes appear under their own heading only when present.
                // The other layout always writes a notes line, which may be empty.
                if (_summary.IsSchedulerEvent && _summary.AreNotesVisible)
                {
                    body.AddContent(12, Div(L("Shift Notes"), "schedule-notes"));
                    body.AddContent(13, Div(_summary.Notes));
                }

                if (_summary.AreAttachmentsVisible)
                {
                    body.AddContent(14, Div(L("Shift Attachments"), "schedule-attachments"));

                    // Every attachment row reuses sequence numbers 15 to 21, which Blazor allows
                    // for frames emitted in a loop.
                    foreach (var attachment in _summary.Attachments)
                    {
                        body.OpenElement(15, "div");
                        body.AddAttribute(16, "class", "primary-color");
                        // The lambda captures this iteration's attachment, so each row opens its
                        // own file. The employee id comes from the event, not from the attachment.
                        body.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleAttachmentButton(attachment.Id, attachment.FileName, Event.EmployeeId)));
                        body.OpenComponent<TelerikSvgIcon>(18);
                        body.AddComponentParameter(19, "Icon", SvgIcon.Paperclip);
                        body.AddComponentParameter(20, "Size", "sm");
                        body.CloseComponent();
                        body.AddContent(21, attachment.FileName);
                        body.CloseElement();
                    }
                }

                body.CloseElement();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// The action buttons are added at sequence 3 as a sibling after CardBody, so they sit below
    /// the body inside the same card.
    /// </summary>
    private RenderFragment RenderLocationAndCostCodeCard(LocationAndCostCodeCard lc) => builder =>
    {
        builder.OpenComponent<TelerikCard>(0);
        builder.AddComponentParameter(1, "Class", "card-list");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardBody>(0);
            card.AddComponentParameter(1, "Class", "standard-padding");
            card.AddAttribute(2, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenElement(0, "div");
                body.AddContent(1, Div(lc.CostCodeName, "costcode-name"));
                body.AddContent(2, Div(lc.LocationName));
                body.AddContent(3, AddressLines(lc.IsAddressVisible, lc.AddressLine1, lc.AddressLine2, lc.AddressLine3));
                body.CloseElement();
            }));
            card.CloseComponent();

            // Directions follow the address visibility, and clock-in follows the permission and
            // time rules set in CreateCards.
            card.AddContent(3, CardActionButtons(
                lc.IsAddressVisible,
                lc.IsClockInButtonVisible,
                () => HandleDirectionsButton(lc.AddressLine1, lc.AddressLine2, lc.AddressLine3),
                () => HandleClockInButton(lc)));
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Called only when at least one task exists, so the Tasks heading never appears over an empty
    /// list.
    /// </summary>
    private RenderFragment RenderTasks() => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddContent(1, Div(L("Tasks"), "task-wrapper"));
        builder.OpenElement(2, "div");

        foreach (var task in _tasks)
        {
            builder.AddContent(3, RenderTaskCard(task));
        }

        builder.CloseElement();
        builder.CloseElement();
    };

    /// <summary>
    /// Task cards use a colored card class and the same action row as the location card. Clock-in
    /// here goes to HandleClockInTaskButton.
    /// </summary>
    private RenderFragment RenderTaskCard(TaskCard task) => builder =>
    {
        builder.OpenComponent<TelerikCard>(0);
        builder.AddComponentParameter(1, "Class", "card-list-colored");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardBody>(0);
            card.AddComponentParameter(1, "Class", "standard-padding");
            card.AddAttribute(2, "ChildContent", (RenderFragment)(body =>
            {
                body.OpenElement(0, "div");

                // A task without both a cost code id and a location id shows only its title, with
                // no address or placeholder text.
                if (!task.IsLocationAndCostCodeVisible)
                {
                    body.AddContent(1, Div(task.Title));
                }
                else
                {
                    body.AddContent(2, Div(task.Title, "task-title"));
                    body.AddContent(3, Div(task.CostCodeName, "costcode-name"));
                    body.AddContent(4, Div(task.LocationName));
                    body.AddContent(5, AddressLines(task.IsAddressVisible, task.AddressLine1, task.AddressLine2, task.AddressLine3));
                }

                body.CloseElement();
            }));
            card.CloseComponent();

            card.AddContent(3, CardActionButtons(
                task.IsAddressVisible,
                task.IsClockInButtonVisible,
                () => HandleDirectionsButton(task.AddressLine1, task.AddressLine2, task.AddressLine3),
                () => HandleClockInTaskButton(task)));
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// When visible, all three lines are written even if some are null. For example, a missing
    /// second street line gives an empty middle div. When not visible, one localized placeholder
    /// line appears instead.
    /// </summary>
    private RenderFragment AddressLines(bool isAddressVisible, string? line1, string? line2, string? line3) => builder =>
    {
        if (isAddressVisible)
        {
            builder.AddContent(0, Div(line1));
            builder.AddContent(1, Div(line2));
            builder.AddContent(2, Div(line3));
        }
        else
        {
            builder.AddContent(3, Div(L("No address information provided")));
        }
    };

    /// <summary>
    /// Returns without output when neither button applies, so no empty CardActions strip is
    /// rendered.
    /// </summary>
    private RenderFragment CardActionButtons(bool isDirectionsVisible, bool isClockInVisible, Action onDirections, Action onClockIn) => builder =>
    {
        if (!isDirectionsVisible && !isClockInVisible)
        {
            return;
        }

        builder.OpenComponent<CardActions>(0);
        builder.AddComponentParameter(1, "Layout", CardActionsLayout.Center);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(actions =>
        {
            if (isDirectionsVisible)
            {
                actions.OpenComponent<TelerikButton>(0);
                actions.AddComponentParameter(1, "FillMode", "flat");
                actions.AddComponentParameter(2, "ThemeColor", "primary");
                actions.AddComponentParameter(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onDirections));
                actions.AddAttribute(4, "ChildContent", (RenderFragment)(text => text.AddContent(0, L("Directions"))));
                actions.CloseComponent();
            }

            if (isClockInVisible)
            {
                // Uses sequence numbers 5 to 8, separate from the directions block, so the two
                // buttons diff correctly whichever of them is shown.
                actions.OpenComponent<TelerikButton>(5);
                actions.AddComponentParameter(6, "ThemeColor", "primary");
                actions.AddComponentParameter(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClockIn));
                actions.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(0, L("Clock in"))));
                actions.CloseComponent();
            }
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Static helper used for every text line. A null cssClass omits the class attribute, and null
    /// text yields an empty div.
    /// </summary>
    private static RenderFragment Div(string? text, string? cssClass = null) => builder =>
    {
        builder.OpenElement(0, "div");

        if (cssClass is not null)
        {
            builder.AddAttribute(1, "class", cssClass);
        }

        builder.AddContent(2, text);
        builder.CloseElement();
    };

    /// <summary>
    /// CreateCards runs synchronously before the first render, so the first BuildRenderTree already
    /// sees the real cards.
    /// </summary>
    protected override Task OnInitializedAsync()
    {
        CreateCards();

        return base.OnInitializedAsync();
    }

    /// <summary>
    /// Records the screen view once, on the first render only, together with the connectivity state
    /// at that moment.
    /// </summary>
    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _analyticsService.Show(AnalyticsService.Feature.TimeoffShiftsDetail, _connectivityService.HasConnectivity);
        }

        return base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Builds every view model from Event in one pass, using the user's culture for dates and
    /// times. "D" is the long date pattern and "t" the short time pattern, so a 9:00 to 17:00 shift
    /// in en-US reads "9:00 AM - 5:00 PM".
    /// </summary>
    private void CreateCards()
    {
        var culture = _localizationService.GetCultureForUser();

        // AreNotesVisible tests the language-specific notes for null only, so an empty string
        // still shows the Shift Notes heading.
        _summary = new SummaryCard
        {
            Title = SchedulesHelpers.TitleForLanguage(Event, _appPrefsService.EmployeeLanguage),
            Date = Event.Start.ToString("D", culture),
            Time = Event.Start.ToString("t", culture) + " - " + Event.Stop.ToString("t", culture),
            Notes = SchedulesHelpers.NotesForLanguage(Event, _appPrefsService.EmployeeLanguage),
            Status = SchedulesHelpers.LocalizeTimeOffStatusText(Event.Status, _localizationService),
            Duration = Event.Duration,
            AreAttachmentsVisible = Event.Attachments.Any(),
            AreNotesVisible = SchedulesHelpers.NotesForLanguage(Event, _appPrefsService.EmployeeLanguage) is not null,
            IsSchedulerEvent = Event.IsSchedulerEvent,
            Attachments = [.. Event.Attachments.Select(a => new Attachment {
                Id = a.Id,
                FileName = a.FileName,
                BlobUrl = a.BlobUrl,
            })]
        };

        // IsAddressVisible is true when any one of the five address parts is non-null. Clock-in
        // needs three things: the schedule permission, a start later than midnight today, and an
        // event that is the user's own or a user who may clock in for others. A start of 23:00
        // yesterday hides the button, and 08:00 today shows it.
        _locationAndCostCode = Event.LocationAndCostCode is not null ? new LocationAndCostCodeCard
        {
            Id = Event.Id,
            CostCodeName = Event.LocationAndCostCode.CostCodeName,
            LocationName = Event.LocationAndCostCode.LocationName,
            ClockInEmployeeId = Event.EmployeeId,
            ClockInLocationId = Event.LocationAndCostCode.LocationId,
            ClockInCostCodeId = Event.LocationAndCostCode.CostCodeId,
            AddressLine1 = Event.LocationAndCostCode.LocationAddress?.Street1,
            AddressLine2 = Event.LocationAndCostCode.LocationAddress?.Street2,
            AddressLine3 = FormatCityStateZipCode(Event.LocationAndCostCode.LocationAddress?.City, Event.LocationAndCostCode.LocationAddress?.State, Event.LocationAndCostCode.LocationAddress?.ZipCode),
            IsAddressVisible = Event.LocationAndCostCode.LocationAddress?.Street1 is not null || Event.LocationAndCostCode.LocationAddress?.Street2 is not null || Event.LocationAndCostCode.LocationAddress?.City is not null || Event.LocationAndCostCode.LocationAddress?.State is not null || Event.LocationAndCostCode.LocationAddress?.ZipCode is not null,
            IsClockInButtonVisible = _userPermissionService.CanClockInToSchedules && Event.Start > DateTime.Today && (Event.EmployeeId == _appPrefsService.EmployeeGuid || (Event.EmployeeId != _appPrefsService.EmployeeGuid && _userPermissionService.CanClockForOthers)),
            BelongsToUser = Event.EmployeeId == _appPrefsService.EmployeeGuid,
        }: null;

        // Task cards repeat the event-level clock-in rules and add a condition: the task must have
        // both a cost code id and a location id. That guarantees the .Value calls in
        // HandleClockInTaskButton find values whenever the button can be tapped.
        _tasks = [.. Event.Tasks.Select(t => new TaskCard
        {
            Id = t.Id,
            Title = SchedulesHelpers.NameForTask(t, _appPrefsService.EmployeeLanguage),
            CostCodeName = t.LocationAndCostCode?.CostCodeName,
            LocationName = t.LocationAndCostCode?.LocationName,
            ClockInEmployeeId = Event.EmployeeId,
            ClockInLocationId = t.LocationAndCostCode?.LocationId,
            ClockInCostCodeId = t.LocationAndCostCode?.CostCodeId,
            AddressLine1 = t.LocationAndCostCode?.LocationAddress?.Street1,
            AddressLine2 = t.LocationAndCostCode?.LocationAddress?.Street2,
            AddressLine3 = FormatCityStateZipCode(t.LocationAndCostCode?.LocationAddress?.City, t.LocationAndCostCode?.LocationAddress?.State, t.LocationAndCostCode?.LocationAddress?.ZipCode),
            IsAddressVisible = t.LocationAndCostCode?.LocationAddress?.Street1 is not null || t.LocationAndCostCode?.LocationAddress?.Street2 is not null || t.LocationAndCostCode?.LocationAddress?.City is not null || t.LocationAndCostCode?.LocationAddress?.State is not null || t.LocationAndCostCode?.LocationAddress?.ZipCode is not null,
            IsLocationAndCostCodeVisible = t.LocationAndCostCode?.CostCodeId is not null && t.LocationAndCostCode?.LocationId is not null,
            IsClockInButtonVisible = t.LocationAndCostCode?.CostCodeId is not null && t.LocationAndCostCode?.LocationId is not null && _userPermissionService.CanClockInToSchedules && Event.Start > DateTime.Today && (Event.EmployeeId == _appPrefsService.EmployeeGuid || (Event.EmployeeId != _appPrefsService.EmployeeGuid && _userPermissionService.CanClockForOthers)),
            BelongsToUser = Event.EmployeeId == _appPrefsService.EmployeeGuid,
        })];
    }

    /// <summary>
    /// Stores only the extension, with its leading dot: "report.pdf" gives ".pdf", and a name with
    /// no extension gives an empty string. Setting the flag opens the window on the render that
    /// follows this event callback.
    /// </summary>
    private void HandleAttachmentButton(long attachmentId, string fileName, Guid employeeId)
    {
        _analyticsService.Tap(AnalyticsService.Feature.TimeoffShiftsDetail, AnalyticsService.Property.ViewedAttachmentsFromEventDetails);

        _attachmentId = attachmentId;
        _atachmentFileExtension = Path.GetExtension(fileName);
        _attachmentEmployeeId = employeeId;
        _isAttachmentWindowVisible = true;
    }

    /// <summary>
    /// Joins the three lines with single spaces. A null part becomes empty text, so a missing
    /// second line leaves two spaces between the first and third.
    /// </summary>
    private void HandleDirectionsButton(string? line1, string? line2, string? line3)
    {
        _analyticsService.Tap(AnalyticsService.Feature.TimeoffShiftsDetail, AnalyticsService.Property.GetDirections);
        _directionsService.GetDirectionsTo($"{line1} {line2} {line3}");
    }

    /// <summary>
    /// For the user's own event this starts a clock-in directly. Otherwise it starts a clock-in for
    /// another employee, using that employee's formatted name. BelongsToUser was computed from the
    /// same employee id comparison used for button visibility.
    /// </summary>
    private void HandleClockInButton(LocationAndCostCodeCard lc)
    {
        if (lc.BelongsToUser)
        {
            HostAccess?.PresentClockIn(lc.ClockInLocationId!.Value, lc.LocationName, lc.ClockInCostCodeId!.Value, lc.CostCodeName, AnalyticsService.Feature.TimeoffShifts, true);
        }
        else
        {
            HostAccess?.PresentClockFor(lc.ClockInEmployeeId!.Value, LookupNameForEmployee(lc.ClockInEmployeeId!.Value), lc.ClockInLocationId!.Value, lc.LocationName, lc.ClockInCostCodeId!.Value, lc.CostCodeName, AnalyticsService.Feature.TimeoffShifts);
        }
    }

    /// <summary>
    /// Mirrors HandleClockInButton but takes its location and cost code from the task card.
    /// </summary>
    private void HandleClockInTaskButton(TaskCard task)
    {
        if (task.BelongsToUser)
        {
            HostAccess?.PresentClockIn(task.ClockInLocationId!.Value, task.LocationName, task.ClockInCostCodeId!.Value, task.CostCodeName, AnalyticsService.Feature.TimeoffShifts, true);
        }
        else
        {
            HostAccess?.PresentClockFor(task.ClockInEmployeeId!.Value, LookupNameForEmployee(task.ClockInEmployeeId!.Value), task.ClockInLocationId!.Value, task.LocationName, task.ClockInCostCodeId!.Value, task.CostCodeName, AnalyticsService.Feature.TimeoffShifts);
        }
    }

    /// <summary>
    /// Searches every employee the native data service returns. First throws
    /// InvalidOperationException if none has this id.
    /// </summary>
    private string LookupNameForEmployee(Guid employeeId)
    {
        return _nativeDataService.FetchAllEmployees().First(e => e.EmployeeId == employeeId).FormatName(_appPrefsService);
    }

    /// <summary>
    /// Builds the third address line and adds separators only between parts that are present. City
    /// "A", state "B" and zip "C" give "A, B C". State and zip alone give "B C". City and zip give
    /// "A C". All null gives an empty string, never null.
    /// </summary>
    private string FormatCityStateZipCode(string? city, string? state, string? zipCode)
    {
        StringBuilder sb = new();

        if (city is not null)
        {
            sb.Append(city);
        }

        if (state is not null)
        {
            sb.Append(sb.Length == 0 ? state : $", {state}");
        }

        if (zipCode is not null)
        {
            sb.Append(sb.Length == 0 ? zipCode : $" {zipCode}");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Passes the text and any format arguments to the localization service. The calls in this
    /// class pass no arguments.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return _localizationService.Localize(s, args);
    }

    /// <summary>
    /// View model for the first card. IsSchedulerEvent selects its layout, and the two visibility
    /// flags gate the notes and attachments sections.
    /// </summary>
    class SummaryCard
    {
        public string Title { get; set; } = null!;
        public string Date { get; set; } = null!;
        public string Time { get; set; } = null!;
        public string? Notes { get; set; }
        public string? Status { get; set; }
        public string? Duration { get; set; }
        public bool AreNotesVisible { get; set; }
        public bool AreAttachmentsVisible { get; set; }
        public bool IsSchedulerEvent { get; set; }
        public List<Attachment> Attachments { get; set; } = [];
    }

    /// <summary>
    /// Copy of one event attachment. The viewer receives the id and the extension taken from
    /// FileName.
    /// </summary>
    class Attachment
    {
        public long Id { get; set; }
        public string FileName { get; set; } = null!;
        public string BlobUrl { get; set; } = null!;
    }

    /// <summary>
    /// Holds the event-level location, cost code and clock-in data. The ClockIn ids are read with
    /// .Value when Clock in is tapped.
    /// </summary>
    class LocationAndCostCodeCard
    {
        public long Id { get; set; }
        public string CostCodeName { get; set; } = null!;
        public string LocationName { get; set; } = null!;
        public string? AddressLine1 { get; set; }
        public string? AddressLine2 { get; set; }
        public string? AddressLine3 { get; set; }
        public bool IsAddressVisible { get; set; }
        public bool IsClockInButtonVisible { get; set; }
        public bool BelongsToUser { get; set; }
        public Guid? ClockInEmployeeId { get; set; }
        public Guid? ClockInLocationId { get; set; }
        public Guid? ClockInCostCodeId { get; set; }
    }

    /// <summary>
    /// Like LocationAndCostCodeCard, but names and ids are nullable because a task may have no
    /// location and cost code. IsLocationAndCostCodeVisible selects the short card layout.
    /// </summary>
    class TaskCard
    {
        public long Id { get; set; }
        public string Title { get; set; } = null!;
        public string? CostCodeName { get; set; }
        public string? LocationName { get; set; }
        public string? AddressLine1 { get; set; }
        public string? AddressLine2 { get; set; }
        public string? AddressLine3 { get; set; }
        public bool IsLocationAndCostCodeVisible { get; set; }
        public bool IsAddressVisible { get; set; }
        public bool IsClockInButtonVisible { get; set; }
        public bool BelongsToUser { get; set; }
        public Guid? ClockInEmployeeId { get; set; }
        public Guid? ClockInLocationId { get; set; }
        public Guid? ClockInCostCodeId { get; set; }
    }
}
