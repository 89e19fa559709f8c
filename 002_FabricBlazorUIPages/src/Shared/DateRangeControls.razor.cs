/*
 * Shows a week picker: a label for the displayed week between previous and next chevron buttons,
 * plus a localized closed note when ShowClosed is set. On initialization it builds the week start
 * dates from PastWeekCount weeks back to FutureWeekCount weeks ahead, restores the last viewed
 * week from the session's persistent cache, and reports the full range. Each page move stores the
 * new week in the cache, recomputes the button states and label, and raises ViewingRangeChanged.
 */
using Fabric.Base;
using Fabric.Services;
using Fabric.Services.Data.UserSession;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.Shared;

public partial class DateRangeControls : ComponentBase
{
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;

    [Inject] private ISessionService SessionService { get; set; } = null!;
    [Inject] private IDateTimeService DateTimeService { get; set; } = null!;
    [Inject] private IAppPrefsService AppPrefsService { get; set; } = null!;

    [Parameter, EditorRequired]
    public string CacheKeyPrefix { get; set; } = "";
    
    [Parameter] public EventCallback<(DateOnly startDay, DateOnly endDay)> ViewingRangeChanged { get; set; }
    [Parameter] public EventCallback<(DateOnly startDay, DateOnly endDay, List<DateOnly> allStartDays)> FullRangeChanged { get; set; }
    [Parameter, EditorRequired] public int PastWeekCount { get; set; }
    [Parameter, EditorRequired] public int FutureWeekCount { get; set; }
    [Parameter, EditorRequired] public bool ShowClosed { get; set; }
    
    /// <summary>
    /// Index into _startOfWeekDates of the shown week; the button states keep it between 0 and
    /// _totalWeekCount - 1.
    /// </summary>
    private int _pageOffset { get; set; } // Tracks the currently displayed page (week offset)
    private DateOnly _displayedStartDate;
    private DateOnly _displayedEndDate;
    private string _weekDescription = "";
    
    /// <summary>
    /// The current week counts as one, so PastWeekCount 4 and FutureWeekCount 2 give 7 weeks.
    /// </summary>
    private int _totalWeekCount => PastWeekCount + 1 + FutureWeekCount;
    private readonly List<DateOnly> _startOfWeekDates = [];
    private IPersistentCache _persistentCache = null!;
    private const string DateKey = "{0}.DateKey";
    /// <summary>
    /// Components with different prefixes remember their shown weeks separately.
    /// </summary>
    private string CacheKey => string.Format(DateKey, CacheKeyPrefix);
    private bool _isPreviousButtonEnabled;
    private bool _isNextButtonEnabled;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sub-header-container");

        // Each button gets its own region, so both calls can reuse the inner sequence numbers.
        RenderNavigationButton(builder, 2, _isPreviousButtonEnabled, HandlePreviousButton, SvgIcon.ChevronLeft);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "sub-sub-header-container");
        builder.OpenElement(5, "div");
        builder.AddContent(6, _weekDescription);
        builder.CloseElement();
        if (ShowClosed)
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "closed-text");
            builder.AddContent(9, L("Closed"));
            builder.CloseElement();
        }
        builder.CloseElement();

        RenderNavigationButton(builder, 10, _isNextButtonEnabled, HandleNextButton, SvgIcon.ChevronRight);

        builder.CloseElement();
    }

    private void RenderNavigationButton(RenderTreeBuilder builder, int sequence, bool enabled,
        Func<Task> onClick, ISvgIcon icon)
    {
        builder.OpenRegion(sequence);
        // Enabled and disabled buttons use different sequence numbers, so when the state flips the
        // renderer builds a new button rather than updating the old one; the click handler is
        // attached only while enabled.
        builder.OpenComponent<TelerikButton>(enabled ? 0 : 10);
        if (!enabled)
        {
            builder.AddComponentParameter(1, "Enabled", false);
        }
        builder.AddComponentParameter(2, "Class", "zero-border-width");
        builder.AddComponentParameter(3, "FillMode", "link");
        if (enabled)
        {
            builder.AddComponentParameter(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        }
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(iconBuilder =>
        {
            iconBuilder.OpenComponent<TelerikSvgIcon>(0);
            iconBuilder.AddComponentParameter(1, "Icon", icon);
            iconBuilder.AddComponentParameter(2, "Size", "lg");
            iconBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        // The cache must be set before CalculatePageOffset reads it, and the week list filled
        // before RefreshComponentButtonState indexes into it.
        _persistentCache = SessionService.CurrentSession?.PersistentCache!;
        _pageOffset = CalculatePageOffset();
        InitializeStartOfWeekDates();

        if (FullRangeChanged.HasDelegate)
        {
            // The reported end is the day after the last week's seventh day, while
            // ViewingRangeChanged reports start plus six.
            await FullRangeChanged.InvokeAsync((_startOfWeekDates[0], _startOfWeekDates[^1].AddDays(7),
                _startOfWeekDates));
        }

        await RefreshComponentButtonState();
    }

    private int CalculatePageOffset()
    {
        var startOfCurrentWeek = DateTimeService.Now.StartOfWeek(AppPrefsService.StartDayOfWeek);
        var priorPosition = _persistentCache.GetDateTime(CacheKey);
        // Whole weeks between the current week and the remembered one, or 0 when nothing is
        // cached. Example: PastWeekCount 4, FutureWeekCount 2, a week remembered from two weeks
        // ago gives offset 2 and index 2, that same week; with nothing cached the index is 4, the
        // current week.
        var offset = (int)((startOfCurrentWeek - (priorPosition ?? startOfCurrentWeek)).TotalDays / 7);
        var newPosition = PastWeekCount - offset;
        // A remembered week outside the window is clamped to the first or last week.
        return Math.Min(Math.Max(0, newPosition), _totalWeekCount - 1);
    }

    private async Task HandlePreviousButton()
    {
        // Checked again so a click arriving after the state changed cannot move past either end.
        if (_isPreviousButtonEnabled)
        {
            _pageOffset--;
            await RefreshComponentButtonState();
        }
    }

    private async Task HandleNextButton()
    {
        if (_isNextButtonEnabled)
        {
            _pageOffset++;
            await RefreshComponentButtonState();
        }
    }

    private async Task RefreshComponentButtonState()
    {
        _isPreviousButtonEnabled = _pageOffset > 0;
        _isNextButtonEnabled = _pageOffset < _totalWeekCount - 1;

        _displayedStartDate = _startOfWeekDates[_pageOffset];
        _displayedEndDate = _displayedStartDate.AddDays(6);
        var cultureInfo = LocalizationService.GetCultureForUser();
        _weekDescription = L("{0} – {1}", _displayedStartDate.ToString("MMM d", cultureInfo),
            _displayedEndDate.ToString("MMM d", cultureInfo));
        // Storing the shown week start lets a later initialization with the same key reopen on it.
        _persistentCache!.Put(CacheKey, _displayedStartDate.ToDateTime(TimeOnly.MinValue));
        
        // Raised on every refresh, including the first one from OnInitializedAsync.
        await ViewingRangeChanged.InvokeAsync((_displayedStartDate, _displayedEndDate));
        StateHasChanged();
    }

    private void InitializeStartOfWeekDates()
    {
        var startOfCurrentWeek = DateTimeService.Now.StartOfWeek(AppPrefsService.StartDayOfWeek);

        // The first entry lies PastWeekCount weeks before the current week's start; each later
        // entry adds seven days.
        var firstWeek = startOfCurrentWeek.AddDays(-7 * PastWeekCount);

        for (var i = 0; i < _totalWeekCount; i++)
        {
            var date = firstWeek.AddDays(7 * i);
            _startOfWeekDates.Add(DateOnly.FromDateTime(date));
        }
    }

    /// <summary>
    /// Passes the text and format arguments to LocalizationService.Localize.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);
}
