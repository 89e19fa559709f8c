/*
 * Renders the time card page for one or more employees and lets the user delete time from it. On
 * startup it restores the selected employee ids from the session's persistent cache, resolves them
 * to employees, and loads six weeks of time cards that end with the current week; the employee
 * picker and the refresh button run the same load again. The date range control reports which week
 * is shown, and the page narrows its view window to that week. Deleting goes through a
 * confirmation dialog, calls the remote punch or time card service, waits for policy
 * recalculation, and then reloads.
 */
using Fabric.Base;
using Fabric.Model.Constants;
using Fabric.Model.DataObjects;
using Fabric.Model.DataObjects.Permissions;
using Fabric.Services;
using static Fabric.Services.AnalyticsService;
using Fabric.Services.Data.Punch;
using Fabric.Services.Data.Shared;
using Fabric.Services.Data.TimeCard;
using Fabric.Services.Data.TimeRecord;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Fabric.ViewModels;
using Fabric.ViewModels.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Fabric.Blazor.UI.Pages.EmployeePicker;
using Fabric.Services.Data.Policy;
using Fabric.Services.Data.Shared.Dto;
using Fabric.Services.Exceptions;
using Fabric.Services.Data.Shared.Paginator;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Fabric.Blazor.UI.Pages.Shared;
using static Fabric.Services.AnalyticsService;

namespace Fabric.Blazor.UI.Pages.TimeCard;

[Route("/timecard")]
public class TimeCard : ComponentBase
{
    /// <summary>
    /// Flags for the header controls. Only OnInitializedAsync sets them, and BuildPageContent reads
    /// just IsUpdateButtonEnabled, which enables the refresh button.
    /// </summary>
    private class HeaderViewModel
    {
        public bool IsLoaderVisible { get; set; }
        public bool IsEmployeePickerButtonEnabled { get; set; }
        public bool IsUpdateButtonEnabled { get; set; }
    }

    /// <summary>
    /// Message that the card list raises through InvokeDeleteTimeCard, and that the dialog's Cancel
    /// button reuses. Visible true with a Record opens the confirmation dialog for that record;
    /// Visible false closes the dialog.
    /// </summary>
    public class DeleteTimeCardRequest
    {
        public TimeCardItemRecord Record { get; set; }
        public bool Visible { get; set; }
    }

    [CascadingParameter] protected IBlazorHostAccess HostAccess { get; set; }

    /// <summary>
    /// Cascaded from an ancestor component. Every error, warning and success message on this page
    /// is shown through it.
    /// </summary>
    [CascadingParameter] private TelerikNotification NotificationService { get; set; }

    [Inject] private ITimeRecordRemoteDataProvider TimeRecordRemoteDataProvider { get; set; }
    [Inject] private ILoaderService LoaderService { get; set; }
    [Inject] private IPunchRemoteDataProvider PunchRemoteDataProvider { get; set; }
    [Inject] private IPolicyRemoteDataProvider PolicyRemoteDataProvider { get; set; }
    [Inject] private INativeDataService NativeDataService { get; set; }
    [Inject] private ITimeCardDataProvider TimeCardDataProvider { get; set; }
    [Inject] private IUserPermissionService UserPermissionService { get; set; }
    [Inject] private IDateTimeService DateTimeService { get; set; }
    [Inject] private ISessionService SessionService { get; set; }
    [Inject] private IAppPrefsService AppPrefsService { get; set; }
    [Inject] private IConnectivityService ConnectivityService { get; set; }
    [Inject] private IAnalyticsService AnalyticsService { get; set; }
    [Inject] private ILocalizationService LocalizationService { get; set; }


    /// <summary>
    /// Limits the employee picker to employees whose EntryMethod is None. UpdateSelectedEmployees
    /// applies the same test, so employees picked by any other route are dropped too.
    /// </summary>
    Func<Employee, bool> Filter { get; set; } = (Employee emp) => emp.EntryMethod == EntryMethods.None;

    private HeaderViewModel _header = new HeaderViewModel();
    private List<Guid> _selectedEmployeeIds = new List<Guid>();
    /// <summary>
    /// Six weeks is the five past weeks that ReloadData reaches back (35 days) plus the current
    /// week.
    /// </summary>
    private readonly int TotalWeekCount = 6;

    private List<Employee> _employees = new List<Employee>();

    private Fabric.Blazor.UI.Pages.EmployeePicker.EmployeePicker _employeePicker;
    private bool _isDeleteDialogVisible = false;

    /// <summary>
    /// One entry per loaded week, oldest first, each holding that week's start and the time cards
    /// whose StartOfWeek equals it. UpdateWeeks rebuilds it; OnStartDateChanged and
    /// DeleteTimeRecord look weeks up in it by start date.
    /// </summary>
    private IList<(DateTime startOfWeek, List<Fabric.Model.DataObjects.TimeCard> timeCards)> _weeks;

    private int _currentWeekOffset;
    private const int PastWeekCount = 5;
    private const int FutureWeekCount = 0;
    /// <summary>
    /// Persistent-cache key for the selected employee ids. It is read in OnInitializedAsync and
    /// written each time UpdateSelectedEmployees runs, so the selection survives a revisit within
    /// the same session.
    /// </summary>
    private const string EmployeeIdsKey = "TimeCardViewModel.EmployeeIdsKey";
    private const string EmployeeDataKey = "TimeCardViewModel.EmployeeDataKey";
    /// <summary>
    /// Holds the start of the week last shown, written by OnStartDateChanged.
    /// </summary>
    private const string DateKey = "TimeCardViewModel.DateKey";
    /// <summary>
    /// Passed to DateRangeControls as its CacheKeyPrefix.
    /// </summary>
    private const string PageCachePrefix = "TimeCardViewModel";
    private const string PolicyTimeOutErrorMessage = "Your time card is taking longer than expected to update, please check back later";
    private const string OfflineEditingErrorMessage = "Your device needs to be online to add/edit or delete time, please try again when you have an Internet connection.";
    /// <summary>
    /// Compared against a record's Type only to send the extra meal-break analytics event when
    /// deleting.
    /// </summary>
    private const string MealBreakTypeName = "MealBreak";
    private DateTime _startOfWeek;
    private string _dialogTitle = "";
    private string _dialogBody = "";
    /// <summary>
    /// Record chosen when the dialog was opened. Cancel leaves it set, and ExecuteDeleteCommand
    /// reads it without a null check, so Delete is only reachable after a Visible request has
    /// stored a record.
    /// </summary>
    private TimeCardItemRecord _recordToDelete;
    private DateTime _startDate;
    /// <summary>
    /// Bounds of the week chosen in the date range control. They are passed to the card list, and
    /// _viewStartTime also selects the week window used by DeleteTimeRecord.
    /// </summary>
    private DateTime _viewStartTime;
    private DateTime _viewEndTime;
    private IPersistentCache _persistentCache;
    private List<Model.DataObjects.TimeCard> _timeCards = new List<Model.DataObjects.TimeCard>();
    /// <summary>
    /// Set when the last remote load threw and cleared on the next successful load. It is passed to
    /// the card list so the list can show the failure.
    /// </summary>
    private bool _erroredGettingTimecards;
    /// <summary>
    /// True when any card in the viewed week is closed; the flag is fed back to DateRangeControls.
    /// </summary>
    private bool _showClosed;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While the loader is visible, the page body is left out entirely. When it is hidden, the
        // body is wrapped in a connectivity guard and then a permissions guard that requires
        // ViewTimeCard.
        if (!LoaderService.Visible)
        {
            builder.OpenComponent<ConnectivityGuard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(guardBuilder =>
            {
                guardBuilder.OpenComponent<PermissionsGuard>(2);
                guardBuilder.AddComponentParameter(3, "All", new List<UserPermissions> { UserPermissions.ViewTimeCard });
                guardBuilder.AddAttribute(4, "ChildContent", (RenderFragment)BuildPageContent);
                guardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // The delete dialog is rendered even while the loader is visible; only
        // _isDeleteDialogVisible decides whether it shows.
        builder.OpenComponent<TelerikDialog>(5);
        builder.AddComponentParameter(6, "Width", "320px");
        builder.AddComponentParameter(7, "ShowCloseButton", false);
        builder.AddComponentParameter(8, "CloseOnOverlayClick", true);
        builder.AddComponentParameter(9, "FocusedElementSelector", ".none");
        builder.AddComponentParameter(10, "Visible", _isDeleteDialogVisible);
        // Keeps the field in step when the dialog closes itself, for example on an overlay click.
        // Without it, the next render would open the dialog again.
        builder.AddComponentParameter(11, "VisibleChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { _isDeleteDialogVisible = value; }));
        builder.AddAttribute(12, "DialogContent", (RenderFragment)BuildDeleteDialogContent);
        builder.CloseComponent();
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "content-container");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "header-container");

        builder.OpenComponent<DateRangeControls>(4);
        builder.AddComponentParameter(5, "ShowClosed", _showClosed);
        builder.AddComponentParameter(6, "CacheKeyPrefix", PageCachePrefix);
        builder.AddComponentParameter(7, "FutureWeekCount", FutureWeekCount);
        builder.AddComponentParameter(8, "PastWeekCount", PastWeekCount);
        builder.AddComponentParameter(9, "ViewingRangeChanged",
            EventCallback.Factory.Create<(DateOnly, DateOnly)>(this, OnStartDateChanged));
        builder.CloseComponent();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "header-right-actions");

        builder.OpenComponent<EmployeePickerButton>(12);
        builder.AddComponentParameter(13, "Filter", Filter);
        builder.AddComponentParameter(14, "PreviouslySelectedEmployees", _selectedEmployeeIds);
        builder.AddComponentParameter(15, "SelectedEmployeeCallback",
            EventCallback.Factory.Create<List<Guid>>(this, HandleEmployeeSelected));
        builder.CloseComponent();

        builder.OpenComponent<TelerikButton>(16);
        builder.AddComponentParameter(17, "Enabled", _header.IsUpdateButtonEnabled);
        builder.AddComponentParameter(18, "Class", "zero-border-width");
        builder.AddComponentParameter(19, "FillMode", "link");
        builder.AddComponentParameter(20, "onclick",
            EventCallback.Factory.Create<MouseEventArgs>(this, HandleUpdateButton));
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(iconBuilder =>
        {
            iconBuilder.OpenComponent<TelerikSvgIcon>(22);
            iconBuilder.AddComponentParameter(23, "Icon", SvgIcon.ArrowRotateCcw);
            iconBuilder.AddComponentParameter(24, "Size", "lg");
            iconBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        // No cards loaded yet, or none came back: a prompt is shown instead of the card list.
        if (_timeCards.Count == 0)
        {
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "center-in-parent");
            builder.OpenElement(27, "p");
            builder.AddContent(28, L("Please select an employee to view"));
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "k-card-list");
            builder.OpenComponent<TimeCardEmployeeCardList>(31);
            builder.AddComponentParameter(32, "TimeCardsFromParent", _timeCards);
            builder.AddComponentParameter(33, "StartDateFromParent", _startDate);
            builder.AddComponentParameter(34, "ViewStartDate", _viewStartTime);
            builder.AddComponentParameter(35, "ViewEndDate", _viewEndTime);
            builder.AddComponentParameter(36, "WeekCount", TotalWeekCount);
            builder.AddComponentParameter(37, "Employees", _employees);
            builder.AddComponentParameter(38, "ErroredGettingTimeCards", _erroredGettingTimecards);
            // The list asks for a delete through this callback, which opens the confirmation
            // dialog rather than deleting straight away.
            builder.AddComponentParameter(39, "InvokeDeleteTimeCard",
                EventCallback.Factory.Create<DeleteTimeCardRequest>(this, DeleteButtonHandler));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void BuildDeleteDialogContent(RenderTreeBuilder builder)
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

        builder.OpenComponent<TelerikButton>(7);
        builder.AddComponentParameter(8, "ThemeColor", "light");
        builder.AddComponentParameter(9, "FillMode", "solid");
        // Cancel sends a hidden request, which closes the dialog and keeps the previous title,
        // body and record.
        builder.AddComponentParameter(10, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this,
                () => DeleteButtonHandler(new DeleteTimeCardRequest { Record = null, Visible = false })));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(12, L("Cancel"))));
        builder.CloseComponent();

        builder.OpenComponent<TelerikButton>(13);
        builder.AddComponentParameter(14, "ThemeColor", "primary");
        builder.AddComponentParameter(15, "FillMode", "solid");
        builder.AddComponentParameter(16, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteDeleteCommand));
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(18, L("Delete"))));
        builder.CloseComponent();

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // The loader stays up across the whole startup, so BuildRenderTree renders only the dialog
        // until Hide runs at the end.
        LoaderService.Show();
        _persistentCache = SessionService.CurrentSession?.PersistentCache;
        // With no cached ids, an empty list is passed on, and UpdateSelectedEmployees falls back
        // to the signed-in employee.
        var ids = _persistentCache.GetGuids(EmployeeIdsKey)?.ToList() ?? new List<Guid>();
       
       

        // Employees must be resolved before ReloadData, which returns early with empty weeks when
        // _employees is empty.
        await UpdateSelectedEmployees(ids);

        // Anchors the six-week window to the start of the current week, using the user's
        // configured first day of the week.
        _startOfWeek = DateTimeService.Now.StartOfWeek(AppPrefsService.StartDayOfWeek);

        await ReloadData();

        _header.IsLoaderVisible = LoaderService.Visible;
        _header.IsUpdateButtonEnabled = !LoaderService.Visible;
        _header.IsEmployeePickerButtonEnabled = !LoaderService.Visible;
        
        LoaderService.Hide();
    }
    
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
           // Records one page view per component instance, together with the connectivity state at
           // that moment.
           AnalyticsService.Show(Feature.TimeCard, ConnectivityService.HasConnectivity);
        }
    }
  

    private async Task ReloadData()
    {
        // When offline, the load is skipped and _weeks, _timeCards and the error flag stay as they
        // were.
        if (!ConnectivityService.HasConnectivity)
        {
            NotificationService.ShowConnectivityWarning(LocalizationService);
            return;
        }
        
        // Example: if _startOfWeek is Sunday 00:00, the load runs from the Sunday five weeks
        // earlier until 23:59:59 on the coming Saturday, which covers exactly TotalWeekCount
        // weeks.
        _startDate = _startOfWeek.AddDays(-35);
        var endDate = _startOfWeek.AddDays(7).AddSeconds(-1);
        // With no employees, _weeks is reset to six empty weeks so OnStartDateChanged still finds
        // a week, and no remote call is made.
        if (_employees.Count == 0)
        {
            UpdateWeeks(new List<Model.DataObjects.TimeCard>(), _startDate, TotalWeekCount);
            return;
        }

        LoaderService.Show();
        try
        {
            // A single request for all selected employees. A failure here is caught below, and the
            // user is advised to select fewer employees.
            var timeCards = await TimeRecordRemoteDataProvider.GetForTimeCards(_employees.Select(e => e.EmployeeId).ToList(), _startDate, endDate);
           
            _timeCards = timeCards.ToList();
            UpdateWeeks(timeCards, _startDate, TotalWeekCount);
            _erroredGettingTimecards = false;
        }
        catch (Exception exception)
        {
            // On failure, _timeCards and _weeks keep their previous contents; only the flag and an
            // error notification record the failure.
            _erroredGettingTimecards = true;
            LogHost.Default.Error(exception, "TMCD:ReloadData");
            NotificationService.ShowError(L("An error has occurred. Try selecting fewer employees or check your network connection and try again."));
        
        }
        // Runs on both the success and the failure path, and StateHasChanged then redraws with the
        // new data.
        LoaderService.Hide();
        StateHasChanged();

    }

    private void UpdateWeeks(IEnumerable<Model.DataObjects.TimeCard> timeCards, DateTime start, int weekCount)
    {
        // Week i starts 7*i days after start. With start on a Sunday, weeks begin on that Sunday
        // and on each of the next five Sundays.
        _weeks = Enumerable.Range(0, weekCount)
            .Select(i =>
            {
                var startDate = start.AddDays(7 * i);
                // Exact DateTime equality, so a card appears only in the week whose computed start
                // matches its StartOfWeek down to the tick.
                var weekTimeCards = timeCards.Where(t => t.StartOfWeek == startDate);
                return (
                    startDate, 
                    timeCards: weekTimeCards.ToList());
            })
            .ToList();
    }

    private async Task UpdateSelectedEmployees(List<Guid> employeeIds)
    {  
        
        // The incoming list is used only as input; both selection lists are rebuilt from what is
        // actually fetched.
        _employees?.Clear();
        _selectedEmployeeIds.Clear();
        
        // An empty selection falls back to the signed-in employee. The id is added to the caller's
        // list itself.
        if (employeeIds.Count <= 0)
        {
            employeeIds.Add(SessionService.CurrentSession.EmployeeId);
        }
        
        var selectedEmployees = new List<Employee>();
        foreach (var employeeId in employeeIds)
        {
            var employeeDetail = await NativeDataService.FetchEmployeeAsync(employeeId);
            if (employeeDetail != null)
            {
                var employee = employeeDetail.ToEmployee();
                // Ids that fail to fetch or whose EntryMethod is not None are dropped. Example:
                // picking [A, B] where B has another entry method leaves only A selected and
                // cached.
                if (employee.EntryMethod == EntryMethods.None)
                {
                    selectedEmployees.Add(employee);
                }
            }
        }

        _employees = selectedEmployees;
        // The cached ids are the filtered ones, so a later startup restores only employees that
        // passed the checks.
        _selectedEmployeeIds = _employees.Select(x => x.EmployeeId).ToList();
        _persistentCache.Put(EmployeeIdsKey, _selectedEmployeeIds);
    }
    
    private void OnStartDateChanged((DateOnly startDate, DateOnly end) viewingRange)
    {
        // Before any load, or after an offline start, there are no weeks to match, so the page
        // only redraws.
        if (_weeks is null || _weeks.Count == 0)
        {
            StateHasChanged();
            return;
        } 
        
        // The control's start date is turned into midnight and matched against the loaded week
        // starts, so the control's week boundary has to line up with _startOfWeek.
        var week = _weeks.FirstOrDefault(x => x.startOfWeek == viewingRange.startDate.ToDateTime(TimeOnly.MinValue));
        _viewStartTime = week.startOfWeek;
        // The view ends one minute before the next week starts, for example Saturday 23:59 for a
        // week that begins Sunday.
        var endTime = week.startOfWeek.AddDays(7).AddMinutes(-1);
        _viewEndTime = endTime;
        var culture = LocalizationService.GetCultureForUser();
        // The closed marker reflects only the viewed week, not the whole six-week load.
        _showClosed = week.timeCards.Any(t => t.IsClosed);
        _persistentCache.Put(DateKey, week.startOfWeek);
        StateHasChanged();
    }

    private async Task HandleEmployeeSelected(List<Guid> employeeIds)
    {
       
        LoaderService.Show();
        
        //analytics employee picker number
        var currentEmployeeId = SessionService.CurrentSession.EmployeeId;
        // Sends the multi-select analytics event only on the change from viewing just the
        // signed-in employee to viewing several employees.
        if (_employees.Count == 1 &&
            _employees[0].EmployeeId == currentEmployeeId && 
            employeeIds.Count > 1)
        {
            AnalyticsService.Custom(Feature.TimeCard, Property.ManageDirectReport,Value.TimeCardMultiSelectDirectReport);
        }
        await UpdateSelectedEmployees(employeeIds);
        await ReloadData();
        
        LoaderService.Hide();
    }

    private async Task HandleUpdateButton()
    {
        await ReloadData();
    }
    
    private void DeleteButtonHandler(DeleteTimeCardRequest deleteRequest)
    {
        // Title and body are stored unlocalized; BuildDeleteDialogContent localizes them when it
        // renders.
        if (deleteRequest.Visible)
        {
            _recordToDelete = deleteRequest.Record;
            _dialogTitle = "Delete Time?";
            _dialogBody = "Are you sure you want to delete this? Deleting time cannot be undone.";
        }

        _isDeleteDialogVisible = deleteRequest.Visible;
    }
    
    private async Task ExecuteDeleteCommand()
    {
        // The dialog closes before any check, so an offline warning or a failed delete leaves it
        // closed.
        _isDeleteDialogVisible = false;
        var args = _recordToDelete;
        AnalyticsService.Tap(Feature.TimeCard, Property.TC_DeleteButton);
        // Analytics are sent before the connectivity check, so they are recorded even when the
        // delete is then refused offline.
        if (args.Type == MealBreakTypeName)
        {
            AnalyticsService.Custom(Feature.TimeCard, Property.TC_DeleteButton, Value.TimeCardDeleteMealBreak);
        }
        if (SessionService.CurrentSession.EmployeeId == args.EmployeeId)
        {
            AnalyticsService.Custom(Feature.TimeCard, Property.TC_DeleteButton,Value.TimeCardDeleteMyTime);
        }
        else
        {
            AnalyticsService.Custom(Feature.TimeCard, Property.TC_DeleteButton,Value.TimeCardDeleteDirectReport);
        }
        if (ConnectivityService.HasConnectivity == false)
        {
            ShowNotification(L(OfflineEditingErrorMessage),
                "warning",5000);
            return;
        }
        // Types that contain AutoLunch are removed through the time card service by record id. All
        // other types are removed as punches by raw event ids.
        if (args.Type.Contains("AutoLunch"))
        {
            // auto lunch
          
            await DeleteAutoLunch(args);
        }
        else
        {
            // normal punch
            await DeleteTimeRecord(args);
        }
    }

    private async Task DeleteTimeRecord(TimeCardItemRecord args)
    {
        LoaderService.Show();
        // A virtual stop punch has no stored event to delete, so its id is cleared and only the
        // start event is identified by id.
        args.StopRawEventId = args.StopIsVirtualPunch ? null : args.StopRawEventId;
        // The delete window is the currently viewed week. The week is looked up in _weeks by
        // _viewStartTime, so OnStartDateChanged must have run first.
        var week = _weeks.FirstOrDefault(x => x.startOfWeek == _viewStartTime);
        var startDate = week.startOfWeek;
        var endDate = week.startOfWeek.AddDays(7).AddMinutes(-1);
        try
        {
            var punchResponseDto = await PunchRemoteDataProvider.DeletePunches(
                args.EmployeeId,
                args.StartRawEventId, startDate, endDate,
                args.StopRawEventId);
            
            // The delete returns a policy row key, and the page waits for the policy built from it
            // before reloading so that the refreshed cards include the change.
            var receivedPolicy = await  PolicyWaiter.WaitForTimeCards(
                args.EmployeeId, 
                startDate, 
                punchResponseDto.policyRowKey, 
                PolicyRemoteDataProvider, 
                AppPrefsService);
            
            // A timeout only warns the user; the page still reloads and then reports success.
            if (receivedPolicy == false)
            {
                ShowNotification(L(PolicyTimeOutErrorMessage),
                    "warning", 5000);
            }
            
            // ReloadData shows and hides the loader itself; the Hide below runs on both the
            // success and the exception path.
            await ReloadData();
            ShowNotification(L("Time Record Deleted"),
                    "success", 5000);
        }
        catch (Exception exception)
        {
            ShowApiException(exception, nameof(DeleteTimeRecord));
          
        }

        LoaderService.Hide();
    }

    private async Task DeleteAutoLunch(TimeCardItemRecord record)
    {
        LoaderService.Show();
        // Only the id and the start and stop times are carried over to the record sent for
        // deletion.
        var timeRecord = new TimeRecord()
        {
            TimeRecordId = record.TimeRecordId,
            StartTime = record.StartDateTime,
            StopTime = record.StopDateTime
        };
        try
        {
            // Returns the policy id to wait on. The wait is keyed by the record's start time, so
            // StartDateTime must have a value or Value throws.
            var policyId = await TimeCardDataProvider.DeleteTimeRecord(record.EmployeeId, timeRecord);
            //wait for new policy
            var receivedPolicy = await PolicyWaiter.WaitForTimeCards(
                record.EmployeeId,
                record.StartDateTime!.Value,
                policyId,
                PolicyRemoteDataProvider,
                AppPrefsService);
            
            // Exactly one notification is shown: success when the policy arrived in time, and the
            // timeout warning otherwise. The reload follows in both cases.
            if (receivedPolicy)
            {
                ShowNotification(L("Auto Lunch Deleted"),"success", 5000);
            }
            else
            {
                ShowNotification(L(PolicyTimeOutErrorMessage),
                    "warning",5000);
            }
            await ReloadData();
        }
        catch (Exception exception)
        {
            ShowApiException(exception, nameof(DeleteAutoLunch));
        }
        
        LoaderService.Hide();
    }

    private void ShowApiException(Exception exception, string methodName)
    {
        NotificationService.ShowException(exception, ConnectivityService, LocalizationService);
    }
    
    /// <summary>
    /// closeAfter is passed as the notification's CloseAfter; every caller here uses 5000.
    /// </summary>
    private void ShowNotification(string message, string themeColor, int closeAfter = 5000)
    {
        var notificationModel = new NotificationModel()
        {
            Text = message,
            ThemeColor = themeColor,
            CloseAfter = closeAfter
        };
        NotificationService.Show(notificationModel);
    }
    
    /// <summary>
    /// Every user-facing string goes through this helper; args are passed to Localize together with
    /// the text.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

}
