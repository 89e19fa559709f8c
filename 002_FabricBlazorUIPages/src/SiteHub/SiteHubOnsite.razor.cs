/*
 * Shows the employees currently on site at a location, with an optional wage total, and refreshes
 * every minute from a timer. On the first render, or when LocationId changes, it resets the window
 * to 5 and rebuilds a name-sorted cache. It then copies the first _quantityToShow cached items
 * into the displayed list. An empty location ID stops the timer instead. Show more widens the
 * window by 5 without refetching. The timer is static, so every instance shares it and adds its
 * own Elapsed handler to it.
 */
using Fabric.Services.Interfaces;
using System.Timers;

namespace Fabric.Blazor.UI.Pages.SiteHub;

public partial class SiteHubOnsite
{
    [Parameter] public Guid LocationId { get; set; }

    [Inject] private IAnalyticsService _analyticsService { get; set; } = null!;
    [Inject] private IUserPermissionService _userPermissionService { get; set; } = null!;
    [Inject] private IAppPrefsService _appPrefsService { get; set; } = null!;
    [Inject] private INativeDataService _nativeDataService { get; set; } = null!;
    [Inject] private IEmployeeStateService _employeeStateService { get; set; } = null!;
    [Inject] private ILocalizationService _localizationService { get; set; } = null!;

    /// <summary>
    /// Fires every 60,000 ms, which is 60 seconds. It stays disabled until a non-empty location is
    /// loaded.
    /// </summary>
    private static System.Timers.Timer _updateTimer = new(60000);

    private Guid _currentLocationId;
    private int _quantityToShow;
    private string _title = string.Empty;
    private string _totalWage = string.Empty;
    private List<ListItem> _listItems = [];
    private List<ListItem> _cacheListItems = [];
    private List<Guid> _cacheListIds = [];
    private bool _isShowMoreVisible;
    private bool _isTotalWageVisible;
    private bool _isListVisible;

    #region Overrides
    protected override void OnInitialized()
    {
        base.OnInitialized();

        _updateTimer.Elapsed += HandleTimerElapsed;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        // Also runs on later renders whenever the LocationId parameter differs from the one loaded
        // last.
        if (firstRender || _currentLocationId != LocationId)
        {
            _currentLocationId = LocationId;

            if(_currentLocationId != Guid.Empty) {
                _quantityToShow = 5;
                await UpdateCache();
                await ReloadFromCache();
                _updateTimer.Enabled = true;
            }
            else {
                _updateTimer.Enabled = false;
            }
        }
    }
    #endregion

    #region Private methods
    private async Task UpdateCache()
    {
        var totalWage = 0D;

        // Takes a snapshot of the previous IDs. SetEquals ignores order and duplicates, so [A,B]
        // after [B,A] counts as unchanged and keeps the cached names and wage.
        var currentListHash = new HashSet<Guid>(_cacheListIds);
        _cacheListIds = await _employeeStateService.GetEmployeesOnSite(LocationId);

        if(currentListHash.SetEquals(_cacheListIds))
        {
            return;
        }

        _cacheListItems.Clear();

        foreach (var onSiteEmployeeId in _cacheListIds)
        {
            var employee = await _nativeDataService.FetchEmployeeAsync(onSiteEmployeeId);
            if (employee != null)
            {
                // Only employees that the data service returns are listed. IDs that return null
                // still count in _cacheListIds, which the title and the clamp use.
                _cacheListItems.Add(new ListItem { Name = EmployeeExtensions.FormatName(employee.FirstName, employee.MiddleName, employee.LastName, employee.Suffix, _appPrefsService), Guid = employee.Id });

                if (employee.Wage.HasValue)
                {
                    totalWage += employee.Wage.Value;
                }
            }
        }

        _cacheListItems = _cacheListItems.OrderBy(x => x.Name).ToList();

        // The total is shown only with the wage permission and a positive sum. It is formatted as
        // currency with two decimals in the current culture, for example 1234.5 becomes
        // "$1,234.50" under en-US.
        if (_userPermissionService.CanViewSiteHubWages && totalWage > 0)
        {
            _totalWage = $"{totalWage:C2}";
            _isTotalWageVisible = true;
        }
        else
        {
            _isTotalWageVisible = false;
        }
    }

    private async Task ReloadFromCache()
    {
        // Clamps against the ID count rather than the item count: with 3 IDs and a window of 5,
        // the window becomes 3.
        if (_quantityToShow > _cacheListIds.Count)
        {
            _quantityToShow = _cacheListIds.Count;
        }

        _listItems = new List<ListItem>(_cacheListItems.Take(_quantityToShow));

        if(_listItems.Any())
        {
            _isListVisible = true;
            _title = _cacheListIds.Count == 1 ? L("ON SITE NOW (1 EMPLOYEE)") : L("ON SITE NOW ({0} EMPLOYEES)", _cacheListIds.Count);
            // For example, with 12 IDs and 5 shown, Show more stays visible.
            _isShowMoreVisible = _cacheListIds.Count > _listItems.Count;
        }
        else
        {
            _isListVisible = false;
            _title = L("ON SITE NOW");
            _isShowMoreVisible = false;
        }

        // Uses InvokeAsync because the timer path raises Elapsed on a thread-pool thread, outside
        // the renderer's context.
        await InvokeAsync(StateHasChanged);
    }

    private async void HandleShowMore()
    {
        _analyticsService.Tap(AnalyticsService.Feature.SiteHubOnsite, AnalyticsService.Property.ShowMore);
        _quantityToShow += 5;
        await ReloadFromCache();
    }

    private async void HandleTimerElapsed(Object? source, ElapsedEventArgs e)
    {
        // Disabled while refreshing so that a slow fetch cannot overlap the next tick. It is
        // re-enabled afterwards.
        _updateTimer.Enabled = false;
        await UpdateCache();
        await ReloadFromCache();
        _updateTimer.Enabled = true;
    }
    #endregion

    private string L(string s, params object[] args)
    {
        return _localizationService.Localize(s, args);
    }

    #region Helper classes
    private class ListItem
    {
        public string Name { get; set; } = string.Empty;
        public Guid Guid { get; set; }
    }
    #endregion
}
