/*
 * A Blazor page for adding a crew, or editing one when a non-empty CrewId is routed in. It loads
 * the viewset's employees once into a cached list of view models. In edit mode it first prefills
 * the crew name and the group's member ids. Clicking an employee toggles its id in the form's
 * selected list. Typed search text is debounced through a one-second timer whose handler filters
 * the cache by name or number and re-renders. A valid submit returns to the previous page through
 * browser history.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Telerik.Blazor.Components;
using System.ComponentModel.DataAnnotations;
using System.Timers;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Equipment;
using Fabric.Services.LoaderService;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.SvgIcons;
using Timer = System.Timers.Timer;
using Microsoft.JSInterop;
using DeviceInfo = Microsoft.Maui.Devices.DeviceInfo;

namespace Fabric.Blazor.UI.Pages.Manage.Crew;

[Route("/manage/crew-details/add")]
[Route("/manage/crew-details/add/{CrewId:guid}")]
public partial class CrewAdd : ComponentBase
{
    [Inject] private IEquipmentRemoteDataProvider _equipmentRemoteDataProvider { get; set; }
    [Inject] private ILocalizationService LocalizationService { get; set; }
    [Inject] private INativeDataService NativeDataService { get; set; }
    [Inject] private IAppPrefsService AppPrefsService { get; set; }
    [Inject] private ILoaderService LoaderService { get; set; }
    [Parameter] public Guid? CrewId { get; set; }

     #region Variables

     /// <summary>
     /// AutoReset is false, so the timer fires once per Start; HandleSearchText restarts it on each
     /// keystroke, so only a pause of one second triggers a search.
     /// </summary>
     private readonly Timer _searchTimer = new(1000) { AutoReset = false };
     private AddCrewForm _addCrewForm = new();
     private RootViewModel _viewModel = new();
     private List<ListItemViewModel> _listItemCache = new ();
     private TelerikForm crewFormRef { get; set; }
     [Inject] private IJSRuntime JSRuntime { get; set; }

    #endregion

    #region Lifecycle methods

    protected override void OnInitialized()
    {
        // Wired once at initialization; the handler runs off the render thread and reads whatever
        // SearchText holds when it fires.
        _searchTimer.Elapsed += async (_, _) => { await PerformSearch(); };
        SetListItems();
    }

    #endregion

    #region Action methods
    
    private async Task OnValidSubmit()
    {
        await Task.CompletedTask;
        await NavigateBack();
    }

    private async Task NavigateBack()
    {
        await JSRuntime.InvokeVoidAsync("history.back");
    }

     private void SetListItems()
     {
         IList<Fabric.Model.DataObjects.Employee> items = NativeDataService.FetchEmployeesInViewset();
         // Both null and Guid.Empty mean add mode. Edit mode must fill SelectedGuids before the
         // cache is built below, so IsSelected reflects the existing members.
         if (CrewId != null && CrewId != Guid.Empty)
         {
             // If no group matches the id, the crew name falls back to an empty string.
             Group? group = NativeDataService.FetchEmployeeGroups().FirstOrDefault(e => e.GroupGuid == CrewId!.Value);
             IList<Fabric.Model.DataObjects.Employee> employees = NativeDataService.FetchEmployeesInGroup(CrewId!.Value);
             _addCrewForm.CrewName = group?.GroupName ?? "";
             _addCrewForm.SelectedGuids = employees.Select(e => e.EmployeeId).ToList();
         }
         _listItemCache = items.Select(e => new ListItemViewModel
         {
             EmployeeName = e.FormatName(AppPrefsService),
             EmployeeNumber = e.EmployeeNumber ?? string.Empty,
             EmployeeId = e.EmployeeId,
             EmployeeFirstName = e.EmployeeFirstName,
             EmployeeLastName = e.EmployeeLastName,
             EmployeeMiddleName = e.EmployeeMiddleName,
             EmployeeSuffix = e.EmployeeSuffix,
             EntryMethod = e.EntryMethod,
             IsSelected = _addCrewForm.SelectedGuids.Contains(e.EmployeeId)
         }).ToList();
         // Paging turns on only above 250 items; for example, 250 employees show unpaged and 251
         // are paged.
         _viewModel = new RootViewModel
         {
             ListItems = _listItemCache,
             IsPageable = _listItemCache.Count > 250
         };
     }
     
     /// <summary>
     /// Toggles membership: an absent id is added and a present one is removed, so clicking twice
     /// leaves the list unchanged.
     /// </summary>
     private void HandleItemSelected(ListItemViewModel item)
    {
        if (!_addCrewForm.SelectedGuids.Contains(item.EmployeeId))
        {
            _addCrewForm.SelectedGuids.Add(item.EmployeeId);
        }
        else
        {
            _addCrewForm.SelectedGuids.Remove(item.EmployeeId);
        }
    }

    private void HandleSearchText(string text)
    {
        _viewModel.SearchText = text;
        _searchTimer.Stop();
        _searchTimer.Start();
    }
    
    private void HandleClearSearchButton()
    {
        _viewModel.SearchText = string.Empty;
        _viewModel.IsClearSearchButtonVisible = false;
        // Copies the cache so the displayed list is a separate instance from the unfiltered
        // source.
        _viewModel.ListItems = _listItemCache.ToList();
    }
    
    public async Task PerformSearch()
    {
        if (!string.IsNullOrWhiteSpace(_viewModel.SearchText))
        {
            _viewModel.IsClearSearchButtonVisible = true;
            // Case-insensitive substring match on either field; for example, "smi" matches an
            // EmployeeName of "Smith, Ann".
            _viewModel.ListItems = _listItemCache.Where(x =>
                x.EmployeeName.IndexOf(_viewModel.SearchText, StringComparison.OrdinalIgnoreCase) >= 0
                || x.EmployeeNumber.IndexOf(_viewModel.SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }
        else
        {
            _viewModel.ListItems = _listItemCache.ToList();
            _viewModel.IsClearSearchButtonVisible = false;
        }
        // Resets paging so filtered results are shown from the first page.
        _viewModel.Page = 1;
        // InvokeAsync is needed because this runs on the timer's thread, not the component's
        // dispatcher.
        await InvokeAsync(StateHasChanged);
    }

    #endregion

    #region Local methods

    /// <summary>
    /// Passes the key and format arguments straight to the localization service.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    #endregion

    #region Private Classes

    private sealed class AddCrewForm
    {
        /// <summary>
        /// Marks an empty crew name as invalid under data-annotation validation.
        /// </summary>
        [Required]
        public string CrewName { get; set; } = string.Empty;
        public List<Guid> SelectedGuids = new();
    }

    private sealed class RootViewModel
    {
        public string SearchText { get; set; } = string.Empty;
        public List<ListItemViewModel> ListItems = new();
        public bool IsClearSearchButtonVisible { get; set; }
        public bool IsPageable { get; set; }
        public int Page { get; set; }
    }

    /// <summary>
    /// Inherits the employee fields and adds the formatted display name and a selection flag for
    /// the list.
    /// </summary>
    private class ListItemViewModel : Fabric.Model.DataObjects.Employee
    {
        public string EmployeeName { get; set; } = string.Empty;
        public bool IsSelected { get; set; }
    }

    #endregion
}
