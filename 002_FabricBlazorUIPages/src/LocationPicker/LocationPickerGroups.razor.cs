/*
 * Shows location groups with a debounced text filter. OnInitialized loads the groups once into
 * _listItemCache and connects the one-shot timer to PerformSearch. Each keystroke restarts the
 * timer, so a search runs 1000 ms after the last change. Filtering always produces a new list from
 * the cache and leaves the cache unchanged. Choosing a group stores its id and title and makes the
 * locations view visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.LocationPicker;

public partial class LocationPickerGroups
{
    [CascadingParameter]
    TelerikNotification NotificationService { get; set; }
    [Inject]
    IDeviceInfoService DeviceInfoService { get; set; }
    [Inject]
    INativeDataService NativeDataService { get; set; }
    [Inject]
    ILocalizationService LocalizationService { get; set; }

    private class RootViewModel
    {
        public bool IsClearSearchButtonVisible { get; set; }
        public bool IsLocationsVisible { get; set; }
        public string SearchText { get; set; } = string.Empty;
        public int Page { get; set; }
        public bool IsPageable { get; set; }

        public List<ListItemViewModel> ListItems = new List<ListItemViewModel>();
    }
    private class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public Guid Id { get; set; } = Guid.Empty;
    }

    /// <summary>
    /// _listItemCache keeps the full group list. ListItems holds whatever the current filter shows.
    /// </summary>
    RootViewModel _viewModel = new();
    List<ListItemViewModel> _listItemCache = new();
    Guid? _selectedGroupGuid;
    string _selectedGroupName;

    /// <summary>
    /// With AutoReset set to false the timer fires once per Start. Together with the Stop and Start
    /// in HandleSearchText this works as a debounce.
    /// </summary>
    System.Timers.Timer _searchTimer = new System.Timers.Timer(1000)
    {
        AutoReset = false
    };

    [Parameter]
    public EventCallback OnClose { get; set; }
    [Parameter]
    public EventCallback<Guid> OnSelected { get; set; }
    [Parameter]
    public bool ShowActivity { get; set; }

    protected override void OnInitialized()
    {
        // Elapsed is raised on a thread-pool thread, which is why PerformSearch re-renders through
        // InvokeAsync.
        _searchTimer.Elapsed += async (_, _) => await PerformSearch();
        CreateViewModels();
    }
    void CreateViewModels()
    {
        var crewGroups = NativeDataService.FetchLocationGroups();
        // The count becomes part of the title. For example, a group "North" with 12 entries shows
        // as "North (12)", and typing "12" also matches it.
        _listItemCache = crewGroups.Select(c => new ListItemViewModel()
        {
            Title = $"{c.GroupName} ({c.Quantity})",
            Id = c.GroupGuid,
        }).ToList();
        // Paging is turned on only for more than 250 groups. At first ListItems refers to the
        // cache list itself and is not a copy.
        _viewModel = new RootViewModel() { ListItems = _listItemCache, IsPageable = _listItemCache.Count > 250 };
    }
    void HandleSearchText(string text)
    {
        _viewModel.SearchText = text;
        _searchTimer.Stop();
        _searchTimer.Start();
    }
    public async Task PerformSearch()
    {
        if (!string.IsNullOrWhiteSpace(_viewModel.SearchText))
        {
            _viewModel.IsClearSearchButtonVisible = true;
            // Uses a case-insensitive substring match on Title. A search of only whitespace counts
            // as empty and shows the full list.
            _viewModel.ListItems = _listItemCache.Where(x => x.Title.Contains(_viewModel.SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
        }
        else
        {
            _viewModel.ListItems = _listItemCache.ToList();
            _viewModel.IsClearSearchButtonVisible = false;
        }
        // Page goes back to 1 after every search, so the new results start at the first page.
        _viewModel.Page = 1;
        await InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Unlike PerformSearch, this neither resets Page nor requests a render. It also leaves the
    /// timer running, so a pending search would run with empty text and give the same full list.
    /// </summary>
    private void HandleClearSearchButton()
    {
        _viewModel.SearchText = string.Empty;
        _viewModel.IsClearSearchButtonVisible = false;
        _viewModel.ListItems = _listItemCache.ToList();
    }
    void HandleItemSelected(ListItemViewModel item)
    {
        _selectedGroupGuid = item.Id;
        // Stores the displayed title, which includes the "(count)" suffix, and not the bare group
        // name.
        _selectedGroupName = item.Title;
        _viewModel.IsLocationsVisible = true;
    }
    string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
