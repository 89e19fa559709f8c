/*
 * Lists the employees scheduled at a location today, sorted by name and shown five more at a time.
 * On the first render, or when LocationId changes, it resets the window to 5 and sets a loading
 * flag with a re-render. It fetches today's schedule records, looks up each distinct employee, and
 * fills the cache. It then copies the window into the displayed list and clears the flag with a
 * second re-render. Failures are logged along with the connectivity state.
 */
using Fabric.Base;

namespace Fabric.Blazor.UI.Pages.SiteHub;

public partial class SiteHubSchedules
{
    [Parameter] public Guid LocationId { get; set; }

    [Inject] private INativeDataService _nativeDataService { get; set; } = null!;
    [Inject] private IConnectivityService _connectivityService { get; set; } = null!;
    [Inject] Fabric.Services.Data.Schedules.ISchedulesRemoteDataProvider _schedulesRemoteDataProvider { get; set; } = null!;
    [Inject] Fabric.Services.Data.Schedules.ISchedulesDataProvider _schedulesDataProvider { get; set; } = null!;
    [Inject] IAppPrefsService _appPrefsService { get; set; } = null!;
    [Inject] ILocalizationService _localizationService { get; set; } = null!;

    private Guid _currentLocationId;
    private int _quantityToShow = 5;
    private List<ListItem> _listItems = [];
    private List<ListItem> _cacheListItems = [];
    private bool _isLoading;
    private bool _isListVisible;
    private bool _isShowMoreVisible;

    #region Overrides
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);

        if (firstRender || _currentLocationId != LocationId)
        {
            _currentLocationId = LocationId;
            _quantityToShow = 5;
            await UpdateCacheAndReload();
        }
    }
    #endregion

    #region Private methods
    private async Task UpdateCacheAndReload()
    {
        _isLoading = true;
        StateHasChanged();

        _cacheListItems.Clear();

        try
        {
            // The range runs from midnight today to one second before the next midnight, that is
            // 00:00:00 to 23:59:59.
            var records = await _schedulesRemoteDataProvider.GetByLocations(new List<Guid>() { LocationId }, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1));
            // Distinct makes an employee with several shifts appear once.
            var distinctEmployeeIds = records.Select(x => x.EmployeeId).Distinct();
            foreach (var employeeId in distinctEmployeeIds)
            {
                var employee = await _nativeDataService.FetchEmployeeAsync(employeeId);
                if (employee != null)
                {
                    _cacheListItems.Add(new ListItem { Guid = employee.Id, Name = EmployeeExtensions.FormatName(employee.FirstName, employee.MiddleName, employee.LastName, employee.Suffix, _appPrefsService) });
                }

                // Sorting inside the loop re-sorts after each addition. The final order matches
                // sorting once at the end.
                _cacheListItems = _cacheListItems.OrderBy(x => x.Name).ToList();
            }

            // Reached only if every lookup succeeds. On an exception the cache stays cleared or
            // partial, while _listItems keeps its previous items.
            ReloadFromCache();
        }
        catch {
            LogHost.Default.Error($"SHSC:{nameof(UpdateCacheAndReload)} failed ({(_connectivityService.HasConnectivity ? "network ok" : "no network")})");
        }

        _isLoading = false;
        StateHasChanged();
    }

    private void ReloadFromCache()
    {
        // Clamps to the cache size: with 3 cached names, a window of 5 becomes 3, and Show more
        // then gives 8, which clamps back to 3.
        if (_quantityToShow > _cacheListItems.Count)
        {
            _quantityToShow = _cacheListItems.Count;
        }

        _listItems = new List<ListItem>(_cacheListItems.Take(_quantityToShow));

        if(_listItems.Any())
        {
            _isListVisible = true;
            _isShowMoreVisible = _cacheListItems.Count > _listItems.Count;
        }
        else
        {
            _isListVisible = false;
            _isShowMoreVisible = false;
        }
    }

    /// <summary>
    /// No explicit StateHasChanged call, because Blazor re-renders after a UI event handler
    /// completes.
    /// </summary>
    private void HandleShowMore()
    {
        _quantityToShow += 5;
        ReloadFromCache();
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
        public Guid Guid { get; set; } = Guid.Empty;
    }
    #endregion
}
