/*
 * Renders the approvals page. On it the current user approves their own time and, with permission,
 * approves the time of selected employees for the previous and current pay periods. On
 * initialization it reads the approval settings and the cached employee selection, then builds an
 * ordered list of ApprovalInfo steps: one per day for daily-approval pay periods, otherwise one
 * per pay period. It then restores the cached step and downloads summaries for that step's pay
 * period. Summaries are fetched once per pay period id, tracked in _downloadedPayPeriods, and
 * handed to steps by start date, with zeroed placeholders added for selected employees the server
 * omitted. Refresh and employee selection run InitializeApprovalInfo then
 * DownloadSelectedApprovalInfo, and every approval toggle goes through SubmitApprovalChange,
 * sometimes after the signature dialog.
 */
using Fabric.Base;
using Fabric.Blazor.UI.Pages.EmployeePicker;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using static Fabric.Services.AnalyticsService;
using Fabric.Services.Data.Approval;
using Fabric.Services.Data.PayPeriod;
using Fabric.Services.Data.UserSession;
using Fabric.Services.Interfaces;
using Fabric.Services.LoaderService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Approvals;

[Route("/approvals")]
public class Approvals : ComponentBase
{
    /// <summary>
    /// Keys under which the selected step's start date and the selected employee ids are kept in
    /// the session's persistent cache between visits to this page.
    /// </summary>
    private const string PersistentCacheDateKey = "Approvals.DateKey";
    private const string PersistentCacheEmployeeIdsKey = "Approvals.EmployeeIdsKey";
    /// <summary>
    /// Data URL prefix that HandleSignatureSubmitted strips from the signature image, leaving only
    /// the base64 payload that is sent with the approval.
    /// </summary>
    private const string PngBase64Prefix = "data:image/png;base64,";

    /// <summary>
    /// Employee ids whose summaries are requested; the current user's own id is added whenever it
    /// is missing, so the My Time section is requested along with the others.
    /// </summary>
    private List<Guid> _selectedEmployees = new();
    /// <summary>
    /// Selectable steps in chronological order, previous pay period first and then current;
    /// Previous and Next move by index through this list.
    /// </summary>
    private List<ApprovalInfo> _approvalInfos = new();
    /// <summary>
    /// Starts as an empty instance so the date text and summary properties never read null before
    /// InitializeApprovalInfo replaces it with an element of _approvalInfos.
    /// </summary>
    private ApprovalInfo _selectedApprovalInfo = new();
    /// <summary>
    /// Pay period ids whose summaries are already loaded; DownloadSelectedApprovalInfo skips these,
    /// and InitializeApprovalInfo clears the list to force a fresh download.
    /// </summary>
    private List<int> _downloadedPayPeriods = new();
    /// <summary>
    /// Set by the component reference capture at the end of BuildRenderTree; OnApproveButtonTap
    /// calls Open on it to start a signature.
    /// </summary>
    private ApprovalSignature _approvalSignature;
    /// <summary>
    /// Taken from the current session in OnInitializedAsync and used for both the date key and the
    /// employee key.
    /// </summary>
    private IPersistentCache _persistentCache;
    private bool _hasOthersInViewset;
    /// <summary>
    /// Derived from the MobileApprovalSignature preference: "signature" sets only this flag,
    /// "message" sets only _approvalMessageEnabled, "both" sets both, and any other value leaves
    /// both false.
    /// </summary>
    private bool _signatureRequired;
    /// <summary>
    /// Last signature payload, without the data URL prefix.
    /// </summary>
    private string? _signatureValue;
    private bool _approvalMessageEnabled;
    /// <summary>
    /// Localized approval text chosen by EmployeeLanguage; it stays null unless the message is
    /// enabled.
    /// </summary>
    private string? _approvalMessage;

    /// <summary>
    /// Builds the page. A navigation bar whose close action dismisses the host always renders. Only
    /// while the loader is hidden and the device is online do the date header with previous and
    /// next chevrons, the employee picker, the refresh button, the My Time section and the Employee
    /// Time section render. The signature dialog comes last. Each integer passed to the builder is
    /// a fixed sequence number Blazor uses to match elements between renders, so numbers must stay
    /// unique and increasing within the method.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<NavigationBar>(0);
        __builder.AddComponentParameter(1, "Title", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(L("Approvals", Array.Empty<object>())));
        __builder.AddComponentParameter(2, "Mode", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Fabric.Blazor.UI.Shared.NavigationBar.Modes>(Fabric.Blazor.UI.Shared.NavigationBar.Modes.Close));
        __builder.AddComponentParameter(3, "OnClose", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create((object)this, new Action<object>(_ => HostAccess?.Dismiss()))));
        __builder.CloseComponent();
        // Nothing below the navigation bar except the signature dialog renders while the loader is
        // visible, so steps and summaries are not drawn while InitializeApprovalInfo or a download
        // is running.
        if (!LoaderService.Visible)
        {
            if (!ConnectivityService.HasConnectivity)
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", (string)"no-internet");
                __builder.AddContent(6, L("Internet not available.", Array.Empty<object>()));
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(7, "div");
                __builder.AddAttribute(8, "class", (string)"content-container");
                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "class", (string)"header-container");
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", (string)"sub-header-container");
                // At the first step the previous chevron is drawn disabled with no click handler;
                // otherwise it moves one step back through HandlePreviousButton. The next chevron
                // below mirrors this at the last step.
                if (IsSelectedDateFirst)
                {
                    __builder.OpenComponent<TelerikButton>(13);
                    __builder.AddComponentParameter(14, "Enabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                    __builder.AddComponentParameter(15, "Class", (object)"zero-border-width");
                    __builder.AddComponentParameter(16, "FillMode", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("link"));
                    __builder.AddAttribute(17, "ChildContent", (object)(RenderFragment)((__builder2) =>
                    {
                        __builder2.OpenComponent<TelerikSvgIcon>(18);
                        __builder2.AddComponentParameter(19, "Icon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telerik.SvgIcons.ISvgIcon>(Telerik.SvgIcons.SvgIcon.ChevronLeft));
                        __builder2.AddComponentParameter(20, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("lg"));
                        __builder2.CloseComponent();
                    }));
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<TelerikButton>(21);
                    __builder.AddComponentParameter(22, "Class", (object)"zero-border-width");
                    __builder.AddComponentParameter(23, "FillMode", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("link"));
                    __builder.AddComponentParameter(24, "onclick", (object)Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>((object)this, (Func<Task>)(() => HandlePreviousButton())));
                    __builder.AddAttribute(25, "ChildContent", (object)(RenderFragment)((__builder2) =>
                    {
                        __builder2.OpenComponent<TelerikSvgIcon>(26);
                        __builder2.AddComponentParameter(27, "Icon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telerik.SvgIcons.ISvgIcon>(Telerik.SvgIcons.SvgIcon.ChevronLeft));
                        __builder2.AddComponentParameter(28, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("lg"));
                        __builder2.CloseComponent();
                    }));
                    __builder.CloseComponent();
                }
                __builder.OpenElement(29, "div");
                __builder.AddAttribute(30, "class", (string)"sub-sub-header-container");
                __builder.AddContent(31, SelectedDateText);
                // A closed pay period only gets an extra label here; its summaries are still
                // listed below.
                if (IsSelectedDateClosed)
                {
                    __builder.OpenElement(32, "div");
                    __builder.AddAttribute(33, "class", (string)"closed-text");
                    __builder.AddContent(34, L("Closed", Array.Empty<object>()));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                if (IsSelectedDateLast)
                {
                    __builder.OpenComponent<TelerikButton>(35);
                    __builder.AddComponentParameter(36, "Enabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                    __builder.AddComponentParameter(37, "Class", (object)"zero-border-width");
                    __builder.AddComponentParameter(38, "FillMode", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("link"));
                    __builder.AddAttribute(39, "ChildContent", (object)(RenderFragment)((__builder2) =>
                    {
                        __builder2.OpenComponent<TelerikSvgIcon>(40);
                        __builder2.AddComponentParameter(41, "Icon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telerik.SvgIcons.ISvgIcon>(Telerik.SvgIcons.SvgIcon.ChevronRight));
                        __builder2.AddComponentParameter(42, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("lg"));
                        __builder2.CloseComponent();
                    }));
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<TelerikButton>(43);
                    __builder.AddComponentParameter(44, "Class", (object)"zero-border-width");
                    __builder.AddComponentParameter(45, "FillMode", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("link"));
                    __builder.AddComponentParameter(46, "onclick", (object)Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>((object)this, (Func<Task>)(() => HandleNextButton())));
                    __builder.AddAttribute(47, "ChildContent", (object)(RenderFragment)((__builder2) =>
                    {
                        __builder2.OpenComponent<TelerikSvgIcon>(48);
                        __builder2.AddComponentParameter(49, "Icon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telerik.SvgIcons.ISvgIcon>(Telerik.SvgIcons.SvgIcon.ChevronRight));
                        __builder2.AddComponentParameter(50, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("lg"));
                        __builder2.CloseComponent();
                    }));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(51, "\n                ");
                __builder.OpenElement(52, "div");
                __builder.AddAttribute(53, "class", (string)"header-right-actions");
                // The picker appears only for users allowed to approve for others; its result goes
                // to HandleEmployeeSelected, which reloads both the steps and the summaries.
                if (UserPermissionService.CanApproveForOthers)
                {
                    __builder.OpenComponent<EmployeePickerButton>(54);
                    __builder.AddComponentParameter(55, "PreviouslySelectedEmployees", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<List<Guid>>(_selectedEmployees));
                    __builder.AddComponentParameter(56, "SelectedEmployeeCallback", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<List<Guid>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<List<Guid>>((object)this, (Func<List<Guid>, Task>)(arg => HandleEmployeeSelected(arg)))));
                    __builder.CloseComponent();
                }
                __builder.OpenComponent<TelerikButton>(57);
                __builder.AddComponentParameter(58, "Enabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder.AddComponentParameter(59, "Class", (object)"zero-border-width");
                __builder.AddComponentParameter(60, "FillMode", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("link"));
                __builder.AddComponentParameter(61, "onclick", (object)Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>((object)this, (Func<Task>)(() => HandleRefreshButton())));
                __builder.AddAttribute(62, "ChildContent", (object)(RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<TelerikSvgIcon>(63);
                    __builder2.AddComponentParameter(64, "Icon", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telerik.SvgIcons.ISvgIcon>(Telerik.SvgIcons.SvgIcon.ArrowRotateCcw));
                    __builder2.AddComponentParameter(65, "Size", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("lg"));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(66, "\n\n            ");
                __builder.OpenElement(67, "div");
                __builder.AddAttribute(68, "class", (string)"section-text");
                __builder.AddContent(69, L("My Time", Array.Empty<object>()));
                __builder.CloseElement();
                // The own-time card and its problem list render only once the selected step holds
                // a summary with the current user's id, whether downloaded or added as a
                // placeholder.
                if ((object)SelectedSelfSummary != null)
                {
                    __builder.OpenComponent<ApprovalOverviewCard>(70);
                    __builder.AddComponentParameter(71, "PayPeriodSummary", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<PayPeriodApprovalSummary>(SelectedSelfSummary));
                    __builder.AddComponentParameter(72, "OnApprovalChange", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<PayPeriodApprovalSummary>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PayPeriodApprovalSummary>((object)this, (Action<PayPeriodApprovalSummary>)OnApproveButtonTap)));
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(73, "\n                ");
                    __builder.OpenComponent<ApprovalSelfProblems>(74);
                    __builder.AddComponentParameter(75, "Problems", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IList<TimeRecordProblem>>(SelectedSelfSummary.Problems));
                    __builder.CloseComponent();
                    // The standalone message card shows only when a message is enabled and no
                    // signature is required; when a signature is required, the message is only
                    // handed to ApprovalSignature below.
                    if (!_signatureRequired && _approvalMessageEnabled)
                    {
                        __builder.OpenElement(76, "div");
                        __builder.AddAttribute(77, "class", (string)"approval-message-card");
                        __builder.OpenComponent<TelerikCard>(78);
                        __builder.AddAttribute(79, "ChildContent", (object)(RenderFragment)((RenderTreeBuilder __builder2) =>
                        {
                            __builder2.OpenElement(80, "div");
                            __builder2.AddAttribute(81, "class", (string)"approval-message-container");
                            __builder2.AddContent(82, _approvalMessage);
                            __builder2.CloseElement();
                        }));
                        __builder.CloseComponent();
                        __builder.CloseElement();
                    }
                }
                // Employee Time needs both the permission and a viewset that includes other
                // employees, which is read once in OnInitializedAsync.
                if (UserPermissionService.CanApproveForOthers && _hasOthersInViewset)
                {
                    __builder.OpenElement(83, "div");
                    __builder.AddAttribute(84, "class", (string)"section-text");
                    __builder.AddContent(85, L("Employee Time", Array.Empty<object>()));
                    __builder.CloseElement();
                    if (SelectedOthersSummaries.Count > 0)
                    {
                        __builder.OpenElement(86, "div");
                        __builder.AddAttribute(87, "class", (string)"others-summaries");
                        // Virtualize renders only the cards in view, which keeps long employee
                        // selections cheap; SelectedOthersSummaries builds and sorts a new list on
                        // each read.
                        __builder.OpenComponent<Virtualize<PayPeriodApprovalSummary>>(88);
                        __builder.AddComponentParameter(89, "Items", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ICollection<PayPeriodApprovalSummary>>(SelectedOthersSummaries));
                        __builder.AddComponentParameter(90, "ChildContent", (object)(RenderFragment<PayPeriodApprovalSummary>)(approvalData => (RenderTreeBuilder __builder2) =>
                        {
                            __builder2.OpenComponent<ApprovalOverviewCard>(91);
                            __builder2.AddComponentParameter(92, "PayPeriodSummary", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<PayPeriodApprovalSummary>(approvalData));
                            __builder2.AddComponentParameter(93, "OnApprovalChange", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<PayPeriodApprovalSummary>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PayPeriodApprovalSummary>((object)this, (Action<PayPeriodApprovalSummary>)OnApproveButtonTap)));
                            __builder2.CloseComponent();
                        }));
                        __builder.CloseComponent();
                        __builder.CloseElement();
                    }
                    else
                    {
                        __builder.OpenElement(94, "div");
                        __builder.AddAttribute(95, "class", (string)"center-in-parent section-text");
                        __builder.AddContent(96, L("No time cards to display", Array.Empty<object>()));
                        __builder.CloseElement();
                    }
                }
                __builder.CloseElement();
            }
        }
        // The signature dialog sits outside the loader and connectivity checks, so it renders on
        // every pass and the reference captured into _approvalSignature stays set.
        __builder.OpenComponent<ApprovalSignature>(97);
        __builder.AddComponentParameter(98, "ApprovalMessageEnabled", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(_approvalMessageEnabled));
        __builder.AddComponentParameter(99, "ApprovalMessage", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(_approvalMessage));
        __builder.AddComponentParameter(100, "SignatureSubmitted", (object)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<(PayPeriodApprovalSummary, string)>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<(PayPeriodApprovalSummary, string)>((object)this, (Func<(PayPeriodApprovalSummary, string), Task>)(arg => HandleSignatureSubmitted(arg)))));
        __builder.AddComponentReferenceCapture(101, (Action<object>)(__value => _approvalSignature = (ApprovalSignature)__value));
        __builder.CloseComponent();
    }

    /// <summary>
    /// Cascaded host, used here only to dismiss the page from the navigation bar's close action.
    /// </summary>
    [CascadingParameter]
    protected IBlazorHostAccess HostAccess { get; set; }

    /// <summary>
    /// Cascaded notification component that shows exceptions and failed approval changes.
    /// </summary>
    [CascadingParameter]
    public TelerikNotification NotificationService { get; set; }

    [Inject]
    private IPayPeriodRemoteDataProvider PayPeriodProvider { get; set; }

    [Inject]
    private INativeDataService NativeDataService { get; set; }

    [Inject]
    private ISessionService SessionService { get; set; }

    [Inject]
    private IUserPermissionService UserPermissionService { get; set; }

    [Inject]
    private ILoaderService LoaderService { get; set; }

    [Inject]
    private IDeviceInfoService DeviceInfoService { get; set; }

    [Inject]
    private IApprovalRemoteDataProvider ApprovalsDataProvider { get; set; }

    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    [Inject]
    private IConnectivityService ConnectivityService { get; set; }

    [Inject]
    private IAnalyticsService AnalyticsService { get; set; }

    [Inject]
    private IAppPrefsService AppPrefsService { get; set; }

    /// <summary>
    /// Shows the abbreviated month and day for a daily step, or the start and stop days joined by
    /// an en dash for a pay-period step; the formatting follows the current culture.
    /// </summary>
    private string SelectedDateText
    {
        get
        {
            if (_selectedApprovalInfo.IsDaily)
            {
                return _selectedApprovalInfo.StartDate.ToString("MMM d");
            }

            return $"{_selectedApprovalInfo.StartDate.ToString("MMM d")} – {_selectedApprovalInfo.StopDate.ToString("MMM d")}";
        }
    }

    /// <summary>
    /// These compare by reference, which works because the selected step is assigned from
    /// _approvalInfos. With an empty list both are false, so both chevrons are enabled and the
    /// index guards in the handlers then do nothing.
    /// </summary>
    private bool IsSelectedDateLast => _approvalInfos.Any() && _selectedApprovalInfo == _approvalInfos.Last();

    private bool IsSelectedDateFirst => _approvalInfos.Any() && _selectedApprovalInfo == _approvalInfos.First();

    private bool IsSelectedDateClosed => _selectedApprovalInfo.IsClosed;

    /// <summary>
    /// Null until the selected step holds a summary for the current user's id, and while it is null
    /// the My Time card is hidden.
    /// </summary>
    private PayPeriodApprovalSummary? SelectedSelfSummary =>
        _selectedApprovalInfo.Summaries
            .FirstOrDefault(x => x.Employee.Id == AppPrefsService.EmployeeGuid);

    /// <summary>
    /// Every other employee's summary for the selected step, ordered by
    /// PayPeriodApprovalSummaryComparer; a new sorted list is built each time the property is read.
    /// </summary>
    private List<PayPeriodApprovalSummary> SelectedOthersSummaries =>
        _selectedApprovalInfo.Summaries
            .Where(x => x.Employee.Id != AppPrefsService.EmployeeGuid)
            .OrderBy(
                e => e,
                new PayPeriodApprovalSummaryComparer(AppPrefsService))
            .ToList();

    /// <summary>
    /// Reads preferences and cached selections before the first load. InitializeApprovalInfo must
    /// finish before DownloadSelectedApprovalInfo because the download uses the step it selects.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _persistentCache = SessionService.CurrentSession?.PersistentCache;

        _signatureRequired = AppPrefsService.MobileApprovalSignature == "signature" ||
                             AppPrefsService.MobileApprovalSignature == "both";
        _approvalMessageEnabled = AppPrefsService.MobileApprovalSignature == "message" ||
                                  AppPrefsService.MobileApprovalSignature == "both";
        
        // A cached id list replaces the default empty one; without a cached list the empty list is
        // kept and holds only the user's own id after the next step.
        _selectedEmployees = _persistentCache.GetGuids(PersistentCacheEmployeeIdsKey)?.ToList() ?? _selectedEmployees;

        if (!_selectedEmployees.Contains(AppPrefsService.EmployeeGuid))
        {
            _selectedEmployees.Add(AppPrefsService.EmployeeGuid);
        }

        if (_approvalMessageEnabled)
        {
            // Language 1 selects the Spanish text, 2 the French, and every other value the
            // English.
            _approvalMessage = AppPrefsService.EmployeeLanguage switch
            {
                1 => AppPrefsService.MobileApprovalMessageSpanish,
                2 => AppPrefsService.MobileApprovalMessageFrench,
                _ => AppPrefsService.MobileApprovalMessageEnglish
            };
        }

        // Read once here; changing the viewset needs a new page instance before the Employee Time
        // section reacts.
        _hasOthersInViewset = NativeDataService.EmployeeViewsetIncludesOthers();

        AnalyticsService.Show(Feature.Approvals);

        await InitializeApprovalInfo();
        await DownloadSelectedApprovalInfo();
    }

    /// <summary>
    /// Rebuilds the step list from scratch for the previous and current pay periods and restores
    /// the selected step. Replacing the ApprovalInfo objects discards their summaries, and clearing
    /// _downloadedPayPeriods makes the next DownloadSelectedApprovalInfo call fetch again; refresh
    /// and employee changes reload data this way.
    /// </summary>
    private async Task InitializeApprovalInfo()
    {
        LoaderService.Show();

        try
        {
            _downloadedPayPeriods.Clear();
            _approvalInfos.Clear();

            // The current period is the one containing today; the previous one is found by asking
            // for the day before the current period's start.
            var currentPayPeriod = await PayPeriodProvider.Get(DateTime.Today);
            var previousPayPeriod = await PayPeriodProvider.Get(currentPayPeriod.StartDate.Date.AddDays(-1));
            
            // Previous is appended before current so the list stays chronological for the chevrons
            // and for the First and Last checks.
            _approvalInfos.AddRange(
                BuildApprovalInfosForPayPeriod(previousPayPeriod, ApprovalPayPeriod.Previous));
            
            _approvalInfos.AddRange(BuildApprovalInfosForPayPeriod(currentPayPeriod, ApprovalPayPeriod.Current));
            
            // Without a cached date the last step is used, which is the current period, or its
            // last day when daily approval is on.
            var previouslySelectedDate = _persistentCache.GetDateTime(PersistentCacheDateKey) ??
                                         _approvalInfos.Last().StartDate;

            // The cached date is compared by date only. When it matches no step, for instance once
            // it falls before the previous period, the selection falls back to the last step.
            _selectedApprovalInfo = _approvalInfos.FirstOrDefault(a => a.StartDate == previouslySelectedDate.Date) ??
                                    _approvalInfos.Last();
        }
        catch (Exception ex)
        {
            // Errors are shown and logged rather than thrown; the loader is still hidden
            // afterwards, but the lists may be left partly built.
            NotificationService.ShowException(ex, ConnectivityService, LocalizationService);
            LogHost.Default.Error($"InitializeApprovalInfo: {ex.Message}");
        }

        LoaderService.Hide();
    }

    /// <summary>
    /// Turns one pay period into steps. A daily-approval period yields one step per calendar day,
    /// including both ends. For example, a period whose stop is 13 days after its start gives
    /// Range(0, 14), which is fourteen one-day steps. Otherwise a single step spans the whole
    /// period and records whether it is the previous or the current period, which the pay-period
    /// download needs.
    /// </summary>
    private static List<ApprovalInfo> BuildApprovalInfosForPayPeriod(PayPeriod payPeriod,
        ApprovalPayPeriod payPeriodApprovalPeriod)
    {
        var approvalInfos = new List<ApprovalInfo>();

        if (payPeriod.IsDailyApproval)
        {
            foreach (var startDate in Enumerable.Range(0,
                         1 + payPeriod.StopDate.Subtract(payPeriod.StartDate).Days)
                         .Select(offset => payPeriod.StartDate.AddDays(offset))
                         .ToList())
            {
                // Daily steps leave PayPeriodApprovalPeriod unset; they are downloaded with the
                // daily endpoint, which does not take it.
                approvalInfos.Add(new ApprovalInfo
                {
                    PayPeriodId = payPeriod.Id,
                    StartDate = startDate,
                    StopDate = startDate,
                    IsClosed = payPeriod.IsClosed
                });
            }
        }
        else
        {
            approvalInfos.Add(new ApprovalInfo
            {
                PayPeriodId = payPeriod.Id,
                StartDate = payPeriod.StartDate,
                StopDate = payPeriod.StopDate,
                IsClosed = payPeriod.IsClosed,
                PayPeriodApprovalPeriod = payPeriodApprovalPeriod
            });
        }

        return approvalInfos;
    }

    /// <summary>
    /// Fetches summaries for the selected step's pay period at most once until the next
    /// InitializeApprovalInfo. Daily steps use the daily endpoint for the whole pay period, and
    /// others use the pay-period endpoint with the step's dates and its previous or current tag.
    /// </summary>
    private async Task DownloadSelectedApprovalInfo()
    {
        LoaderService.Show();

        try
        {
            if (!_downloadedPayPeriods.Contains(_selectedApprovalInfo.PayPeriodId))
            {
                List<PayPeriodApprovalSummary> summaries;

                if (_selectedApprovalInfo.IsDaily)
                {
                    summaries = await ApprovalsDataProvider.DailyTimeCardSummary(
                        _selectedApprovalInfo.PayPeriodId, _selectedEmployees,
                        _selectedApprovalInfo.IsClosed);
                }
                else
                {
                    summaries = await ApprovalsDataProvider.PayPeriodTimeCardSummary(
                        _selectedApprovalInfo.PayPeriodId, _selectedEmployees,
                        _selectedApprovalInfo.IsClosed, (int)_selectedApprovalInfo.PayPeriodApprovalPeriod.Value,
                        _selectedApprovalInfo.StartDate, _selectedApprovalInfo.StopDate);
                }

                // Each step receives the summaries whose start date matches its own, so one daily
                // download fills every day of that pay period at once. Summaries already on a step
                // stay there, which is why each pay period is fetched only once.
                foreach (var approvalInfo in _approvalInfos)
                {
                    approvalInfo.Summaries.AddRange(
                        summaries.Where(x => x.StartDate.Date == approvalInfo.StartDate.Date));
                }

                // The id is recorded only after a successful fetch, so a failed download is
                // retried on the next navigation or refresh.
                _downloadedPayPeriods.Add(_selectedApprovalInfo.PayPeriodId);
                
                // Runs after the id is recorded so that this pay period counts as downloaded when
                // placeholders are added.
                await PopulateMissingSummaries();
            }
        }
        catch (Exception ex)
        {
            NotificationService.ShowException(ex, ConnectivityService, LocalizationService);
            LogHost.Default.Error($"DownloadSelectedApprovalInfo: {ex.Message}");
        }

        LoaderService.Hide();
    }

    /// <summary>
    /// For each step of a downloaded pay period, adds a zeroed summary for each selected employee
    /// the server returned nothing for, so they still get a card. Names come from the locally
    /// stored employee, and ids for which the fetch returns null are skipped. The lookup runs per
    /// missing employee per step, so a 14-day daily period with 3 missing employees makes 42
    /// lookups. Rerunning it adds nothing to steps that already cover every selected employee.
    /// </summary>
    private async Task PopulateMissingSummaries()
    {
        //Account for selected employees not included in the Daily/PayPeriod API response
        var downloadedApprovalInfos = _approvalInfos.Where(a => _downloadedPayPeriods.Contains(a.PayPeriodId));
        
        foreach (var approvalInfo in downloadedApprovalInfos)
        {
            var employeeIdsWithoutSummary = _selectedEmployees.Where(employeeId =>
                !approvalInfo.Summaries.Any(x => x.Employee.Id == employeeId));
            
            foreach (var employeeId in employeeIdsWithoutSummary)
            {
                var employee = await NativeDataService.FetchEmployeeAsync(employeeId);
                if (employee != null)
                {
                    // Placeholders carry no hours, an empty problem list and both change-approval
                    // flags set to false.
                    approvalInfo.Summaries.Add(new PayPeriodApprovalSummary
                    {
                        Employee = new EmployeeV2
                        {
                            Id = employeeId,
                            FirstName = employee.FirstName,
                            MiddleName = employee.MiddleName,
                            LastName = employee.LastName,
                            Number = employee.EmployeeNumber,
                        },
                        Reg = 0,
                        OT1 = 0,
                        OT2 = 0,
                        Break = 0,
                        HasEmployeeApproval = false,
                        HasSupervisorApproval = false,
                        HasSignOffApproval = false,
                        Problems = new List<TimeRecordProblem>(),
                        IsDailyApprovals = approvalInfo.IsDaily,
                        PayPeriodId = approvalInfo.PayPeriodId,
                        IsClosed = approvalInfo.IsClosed,
                        StartDate = approvalInfo.StartDate,
                        StopDate = approvalInfo.StopDate,
                        CanEmployeeChangeApproval = false,
                        CanSupervisorChangeApproval = false
                    });
                }
            }
        }
    }
    
    /// <summary>
    /// Takes the picker's result and adds the current user's id if missing, which modifies the list
    /// passed in. It then stores the list in the cache and reloads both the steps and the selected
    /// step's summaries.
    /// </summary>
    private async Task HandleEmployeeSelected(List<Guid> employeeIds)
    {
        if (employeeIds != null && !employeeIds.Contains(AppPrefsService.EmployeeGuid))
        {
            employeeIds.Add(AppPrefsService.EmployeeGuid);
        }

        _selectedEmployees = employeeIds;
        
        _persistentCache.Put(PersistentCacheEmployeeIdsKey, _selectedEmployees);

        // Runs after the assignment because it counts _selectedEmployees.
        TrackEmployeeCountAnalytics();

        await InitializeApprovalInfo();
        await DownloadSelectedApprovalInfo();
        AnalyticsService.Tap(Feature.Approvals, Property.EmployeeSelectorOkay);
    }

    /// <summary>
    /// Full reload: discards the cached steps and summaries, then downloads the selected step
    /// again.
    /// </summary>
    private async Task HandleRefreshButton()
    {
        await InitializeApprovalInfo();
        await DownloadSelectedApprovalInfo();
    }

    /// <summary>
    /// Handler for the approval toggle on every overview card. The dialog opens only when a
    /// signature is required and the user is approving their own, not yet approved, time.
    /// Unapproving, supervisor approvals and all cases without a signature requirement submit
    /// directly. The callback is bound as an Action, so the framework re-renders before the
    /// submission completes, and SubmitApprovalChange re-renders itself when it finishes.
    /// </summary>
    private async void OnApproveButtonTap(PayPeriodApprovalSummary summary)
    {
        if (_signatureRequired && summary
                .Employee
                .Id
                .Equals(AppPrefsService.EmployeeGuid) && !summary.HasEmployeeApproval)
        {
            _approvalSignature.Open(summary);
        }
        else
        {
            await SubmitApprovalChange(summary);
        }
    }

    /// <summary>
    /// Called when the dialog submits. It removes the data URL prefix, so
    /// "data:image/png;base64,&lt;payload&gt;" becomes "&lt;payload&gt;", and submits the approval
    /// with that payload.
    /// </summary>
    private async Task HandleSignatureSubmitted(
        (PayPeriodApprovalSummary payPeriodApprovalSummary, string signatureValue) signatureResult)
    {
        _signatureValue = signatureResult.signatureValue.Substring(PngBase64Prefix.Length);
        
        await SubmitApprovalChange(signatureResult.payPeriodApprovalSummary, _signatureValue);
        
        AnalyticsService.Tap(Feature.ApprovalSignature, Property.SubmitApprovalButton);
    }

    /// <summary>
    /// Toggles one approval and refreshes its flags. The user's own summary toggles the employee
    /// approval, and any other summary toggles the supervisor approval; the new value is the
    /// inverse of the current flag.
    /// </summary>
    private async Task SubmitApprovalChange(PayPeriodApprovalSummary summary, string? signatureValue = null)
    {
        var approvalType = summary.Employee.Id == AppPrefsService.EmployeeGuid
            ? DailyApprovalType.Employee
            : DailyApprovalType.Supervisor;

        var toggleApprovalValue = approvalType == DailyApprovalType.Employee
            ? !summary.HasEmployeeApproval
            : !summary.HasSupervisorApproval;

        // The action id is 6 on iOS and 9 on every other platform, and it is passed to the
        // provider unchanged.
        var approvalActionId = DeviceInfoService.Platform == DevicePlatform.iOS ? 6 : 9;

        LoaderService.Show();

        try
        {
            bool succeeded;

            // Daily summaries are changed by date, pay-period summaries by pay period id.
            if (summary.IsDailyApprovals)
            {
                succeeded = await ApprovalsDataProvider.ChangeDailyApproval(summary.Employee.Id, summary.StartDate,
                    toggleApprovalValue, approvalActionId, signatureValue, approvalType);
            }
            else
            {
                succeeded = await ApprovalsDataProvider.ChangePayPeriodApproval(summary.Employee.Id, summary.PayPeriodId,
                    toggleApprovalValue, approvalActionId, signatureValue, approvalType);
            }

            if (succeeded)
            {
                AnalyticsService.Custom(Feature.Approvals, Property.SubmitApprovalButton, Value.Submitted);

                PayPeriodApprovalSummary updatedSummary;

                // After success only this employee's summary is fetched again. Single needs
                // exactly one summary with the same start date, and any other count throws into
                // the catch below and is reported like other errors.
                if (summary.IsDailyApprovals)
                {
                    var approvalSummaries = await ApprovalsDataProvider.DailyTimeCardSummary(summary.PayPeriodId, 
                        new List<Guid>(1) { summary.Employee.Id },
                        summary.IsClosed);

                    updatedSummary = approvalSummaries.Single(s => s.StartDate.Date == summary.StartDate.Date);
                }
                else
                {
                    var approvalSummaries = await ApprovalsDataProvider.PayPeriodTimeCardSummary(summary.PayPeriodId, 
                        new List<Guid>(1) { summary.Employee.Id },
                        summary.IsClosed, summary.CurrentOrPreviousPayPeriod.Value,
                        summary.StartDate, summary.StopDate);

                    updatedSummary = approvalSummaries.Single(s => s.StartDate.Date == summary.StartDate.Date);
                }

                // The new flags are copied onto the existing object rather than replacing it, so
                // the card and the step's Summaries list keep the same instance; hours and
                // problems are not refreshed.
                summary.HasEmployeeApproval = updatedSummary.HasEmployeeApproval;
                summary.CanEmployeeChangeApproval = updatedSummary.CanEmployeeChangeApproval;
                summary.HasSupervisorApproval = updatedSummary.HasSupervisorApproval;
                summary.CanSupervisorChangeApproval = updatedSummary.CanSupervisorChangeApproval;
            }
            else
            {
                // A false result leaves the flags unchanged and shows a generic retry message.
                NotificationService.ShowError(L("There was a problem, try again."));
                LogHost.Default.Error($"SubmitApprovalChange: false");
            }
        }
        catch (Exception ex)
        {
            NotificationService.ShowException(ex, ConnectivityService, LocalizationService);
            LogHost.Default.Error($"SubmitApprovalChange: {ex.Message}");
        }

        LoaderService.Hide();
        // Explicit re-render, needed because the caller is an async void handler whose completion
        // the framework does not wait for.
        StateHasChanged();
    }

    /// <summary>
    /// Moves one step back, stores its start date in the cache so the next visit reopens it, and
    /// downloads its pay period if it is not loaded yet. IndexOf compares references; at index 0,
    /// or when the selection is not in the list, nothing happens.
    /// </summary>
    private async Task HandlePreviousButton()
    {
        var currentApprovalInfoIndex = _approvalInfos.IndexOf(_selectedApprovalInfo);

        if (currentApprovalInfoIndex > 0)
        {
            _selectedApprovalInfo = _approvalInfos[currentApprovalInfoIndex - 1];
            _persistentCache.Put(PersistentCacheDateKey, _selectedApprovalInfo.StartDate);
            await DownloadSelectedApprovalInfo();
        }
    }

    /// <summary>
    /// Moves one step forward in the same way, and the guard stops at the last index. If the
    /// selection is not in the list, IndexOf gives -1 and the first step is selected.
    /// </summary>
    private async Task HandleNextButton()
    {
        var currentApprovalInfoIndex = _approvalInfos.IndexOf(_selectedApprovalInfo);

        if (currentApprovalInfoIndex < _approvalInfos.Count - 1)
        {
            _selectedApprovalInfo = _approvalInfos[currentApprovalInfoIndex + 1];
            _persistentCache.Put(PersistentCacheDateKey, _selectedApprovalInfo.StartDate);
            await DownloadSelectedApprovalInfo();
        }
    }

    /// <summary>
    /// Localizes a text through LocalizationService, with optional format arguments.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    /// <summary>
    /// Reports how many employees other than the current user are selected, in buckets of ten up to
    /// fifty. The one subtracted is the user's own id that HandleEmployeeSelected adds. For
    /// example, 12 selected ids give 11 and Value.Eleven_Twenty, and 52 give 51 and
    /// Value.MoreThanFifty. Any exception is logged rather than thrown.
    /// </summary>
    private void TrackEmployeeCountAnalytics()
    {
        try
        {
            var employeeCount = _selectedEmployees.Count - 1;

            if (employeeCount <= 10)
            {
                AnalyticsService.Custom(Feature.Approvals, Property.EmployeeCount, Value.TenOrLess);
            }
            else if (employeeCount is >= 11 and <= 20)
            {
                AnalyticsService.Custom(Feature.Approvals, Property.EmployeeCount, Value.Eleven_Twenty);
            }
            else if (employeeCount is >= 21 and <= 30)
            {
                AnalyticsService.Custom(Feature.Approvals, Property.EmployeeCount, Value.TwentyOne_Thirty);
            }
            else if (employeeCount is >= 31 and <= 40)
            {
                AnalyticsService.Custom(Feature.Approvals, Property.EmployeeCount, Value.ThirtyOne_Forty);
            }
            else if (employeeCount is >= 41 and <= 50)
            {
                AnalyticsService.Custom(Feature.Approvals, Property.EmployeeCount, Value.FortyOne_Fifty);
            }
            else
            {
                AnalyticsService.Custom(Feature.Approvals, Property.EmployeeCount, Value.MoreThanFifty);
            }
        }
        catch (Exception e)
        {
            LogHost.Default.Error($"Error while attempting to log analytics for employee_count: {e?.Message}");
        }
    }

    /// <summary>
    /// Maps an approval type and the summary's current flag to an analytics property: an approval
    /// already set counts as a re-approval, and an unset one as a first approval. Types other than
    /// Employee and Supervisor return null.
    /// </summary>
    private Property? GetApprovalAnalyticsProperty(ApprovalType approvalType, PayPeriodApprovalSummary payPeriodApprovalSummary)
    {
        switch (approvalType)
        {
            case ApprovalType.Employee when payPeriodApprovalSummary.HasEmployeeApproval:
                return Property.TimeCardReapproveEmployee;
            
            case ApprovalType.Employee when !payPeriodApprovalSummary.HasEmployeeApproval:
                return Property.TimeCardApproveEmployee;
            
            case ApprovalType.Supervisor when payPeriodApprovalSummary.HasSupervisorApproval:
                return Property.TimeCardReapproveSup;
            
            case ApprovalType.Supervisor when !payPeriodApprovalSummary.HasSupervisorApproval:
                return Property.TimeCardApproveSup;
        }
        
        return null;
    }

    /// <summary>
    /// Buckets the seconds since whenActionStarted: under 5 gives TimeLT5, 5 up to and including 30
    /// gives Time5_30, and anything above 30 gives TimeGT30. DateTime.Now is local time, so the
    /// start value must be local too.
    /// </summary>
    private void LogTimingAnalytics(DateTime whenActionStarted, Property approvalAnalyticsProperty)
    {
        var totalSeconds = (DateTime.Now - whenActionStarted).TotalSeconds;
        Value timingValue;
        
        if (totalSeconds < 5)
        {
            timingValue = Value.TimeLT5;
        }
        else if (totalSeconds <= 30)
        {
            timingValue = Value.Time5_30;
        }
        else
        {
            timingValue = Value.TimeGT30;
        }
        
        AnalyticsService.Custom(Feature.Approvals, approvalAnalyticsProperty, timingValue);
    }

    /// <summary>
    /// One selectable step in the header, either a single day of a daily-approval pay period or a
    /// whole pay period. Summaries collects downloaded and placeholder summaries and is reset only
    /// when InitializeApprovalInfo creates new steps.
    /// </summary>
    private class ApprovalInfo
    {
        public int PayPeriodId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime StopDate { get; set; }
        public bool IsClosed { get; set; }
        /// <summary>
        /// Derived from the dates, so a pay period whose start and stop fall on the same day is
        /// also treated as daily.
        /// </summary>
        public bool IsDaily => StartDate.Date == StopDate.Date;
        /// <summary>
        /// Set only for whole-period steps, where the download casts its value to int.
        /// </summary>
        public ApprovalPayPeriod? PayPeriodApprovalPeriod { get; set; }
        public List<PayPeriodApprovalSummary> Summaries { get; set; } = new();
    }
}
