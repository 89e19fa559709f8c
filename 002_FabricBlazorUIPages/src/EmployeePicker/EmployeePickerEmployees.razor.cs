/*
 * Shows a pickable list of employees, either from one crew (when CrewGuid is set) or from the
 * whole viewset. It passes the chosen employee IDs back through OnSelected. OnInitialized builds a
 * cached list of rows once. Search then puts filtered copies of that cache into the view model,
 * while the selection flags stay on the cached rows, so they survive searching. Single-select
 * reports each tap at once, whereas multi-select waits for Done or the "Select All" row.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Telerik.SvgIcons;
using Timer = System.Timers.Timer;

namespace Fabric.Blazor.UI.Pages.EmployeePicker;

public partial class EmployeePickerEmployees {
	[Parameter]
	public EventCallback OnClose { get; set; }
	
	[Parameter]
	public EventCallback<List<Guid>> OnSelected { get; set; }
	
	[Parameter]
	public List<Guid> PreviousSelectedGuids { get; set; }
	
	[Parameter]
	public Guid? CrewGuid { get; set; }
	
	[Parameter]
	public string CrewName { get; set; }
	
	[Parameter]
	public bool MultiSelectEmployees { get; set; }
	
	[Parameter]
	public bool ShowKeytabIcon { get; set; }
	
	[Parameter]
	public Func<Employee, bool> Filter { get; set; } = _ => true;
	
	[Inject]
	private IAnalyticsService AnalyticsService { get; set; }
	
	[Inject]
	private IAppPrefsService AppPrefsService { get; set; }
	
	[Inject]
	private INativeDataService NativeDataService { get; set; }
	
	[Inject]
	private ILocalizationService LocalizationService { get; set; }

	private RootViewModel _viewModel = new();
	private List<ListItemViewModel> _listItemCache = new();
	/// <summary>
	/// One-shot one-second timer used as a debounce: each keystroke restarts it, so the search runs
	/// only after typing pauses.
	/// </summary>
	private readonly Timer _searchTimer = new(1000) { AutoReset = false };
	private bool _isActionEnabled;
	private List<Guid> _guidsWithKeytab = new();

	protected override void OnInitialized() {
		// Elapsed fires on a timer thread, which is why PerformSearch re-renders through
		// InvokeAsync.
		_searchTimer.Elapsed += async (_, _) => await PerformSearch();
		CreateViewModels();
	}

	private void CreateViewModels() {
		IList<Employee> employees = CrewGuid is not null ? NativeDataService.FetchEmployeesInGroup(CrewGuid.Value) : NativeDataService.FetchEmployeesInViewset();
		// Rows whose IDs appear in PreviousSelectedGuids start selected; a null list leaves every
		// row unselected.
		_listItemCache = employees.Where(Filter).Select(e => new ListItemViewModel { Title = e.FormatName(AppPrefsService), Id = e.EmployeeId, IsSelected = PreviousSelectedGuids?.Contains(e.EmployeeId) ?? false }).ToList();
		
		if (ShowKeytabIcon) {
			_guidsWithKeytab = NativeDataService.GetEmployeesWithActiveAssignments();
		}

		if (CrewGuid is not null && MultiSelectEmployees) {
			// Guid.Empty marks this "Select All" row; PerformSelection leaves it out of the
			// returned IDs.
			_listItemCache.Insert(0, new ListItemViewModel { Id = Guid.Empty, Title = L("Select All") + " - " + CrewName });
		}

		// The count includes the "Select All" row, so 250 crew members plus that row gives 251 and
		// turns paging on.
		_viewModel = new RootViewModel {
			ListItems = _listItemCache,
			IsPageable = _listItemCache.Count > 250
		};

		// In single-select, Done is always enabled; in multi-select it needs at least one selected
		// cached row.
		_isActionEnabled = !MultiSelectEmployees || (MultiSelectEmployees && _listItemCache.Any(i => i.IsSelected)); // Done button behavior
	}

	private void HandleSearchText(string text) {
		_viewModel.SearchText = text;
		_searchTimer.Stop();
		_searchTimer.Start();
	}

	public async Task PerformSearch() {
		if (!string.IsNullOrWhiteSpace(_viewModel.SearchText)) {
			_viewModel.IsClearSearchButtonVisible = true;
			// Case-insensitive substring match on Title, so "ann" matches "Joanna"; the "Select
			// All" row is matched by its title too.
			_viewModel.ListItems = _listItemCache.Where(x => x.Title.IndexOf(_viewModel.SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
		} else {
			_viewModel.ListItems = _listItemCache.ToList();
			_viewModel.IsClearSearchButtonVisible = false;
		}
		// Results go back to the first page because the filtered list may be shorter than the
		// current page.
		_viewModel.Page = 1;
		await InvokeAsync(StateHasChanged);
	}

	private void HandleClearSearchButton() {
		_viewModel.SearchText = string.Empty;
		_viewModel.IsClearSearchButtonVisible = false;
		_viewModel.ListItems = _listItemCache.ToList();
	}

	private async Task HandleMultiItemSelected(ListItemViewModel item) {
		if (item.Id == Guid.Empty) { // Select all
			// Returns every employee ID at once, without changing any row's flag.
			await PerformSelection(returnAll: true);
		} else // Normal item tapped.
		{
			item.IsSelected = !item.IsSelected;
		}
		
		_isActionEnabled = !MultiSelectEmployees || (MultiSelectEmployees && _listItemCache.Any(i => i.IsSelected)); // Done button behavior
	}

	private async Task HandleSingleItemSelected(ListItemViewModel item) {
		item.IsSelected = !item.IsSelected;
		await PerformSelection();
	}
	
	public async Task HandleDoneButton() {
		await PerformSelection();
	}

	public async Task PerformSelection(bool returnAll = false) {
		List<Guid> employeeGuids;
		
		if(returnAll) {
			employeeGuids = _listItemCache.Where(e => e.Id != Guid.Empty).Select(e => e.Id)
				.ToList();
		} else {
			// Reads the whole cache, not the filtered view, so selections hidden by the current
			// search are still returned.
			employeeGuids = _listItemCache.Where(e => e.IsSelected).Select(e => e.Id)
				.ToList();
		}

		await OnSelected.InvokeAsync(employeeGuids);
	}

	private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

	private class RootViewModel {
		public string SearchText { get; set; } = string.Empty;
		public List<ListItemViewModel> ListItems = new();
		public bool IsClearSearchButtonVisible { get; set; }
		public int Page { get; set; }
		public bool IsPageable { get; set; }
	}

	private class ListItemViewModel {
		public string Title { get; set; } = string.Empty;
		public Guid Id { get; set; } = Guid.Empty;
		public bool IsSelected { get; set; }
	}
}
