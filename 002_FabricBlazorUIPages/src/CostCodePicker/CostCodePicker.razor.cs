/*
 * Drives a cost-code picker whose root menu is rebuilt each time it opens. The menu holds
 * localized "Recents" and "Cost Codes" entries, plus a "Groups" entry only when non-empty
 * cost-code groups exist. Each entry's action sets one visibility flag on the shared view model.
 * When codes are chosen, their ids are stored as recent, the picker closes, and the parent's
 * callback then gets the same id list.
 */
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;
using Telerik.Blazor;
using Fabric.Services;
using Fabric.ViewModels.Utils;
using Fabric.Model.DataObjects;

namespace Fabric.Blazor.UI.Pages.CostCodePicker;

public partial class CostCodePicker
{
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; }

    [Inject] private INativeDataService NativeDataService { get; set; }

    [Inject] private ILocalizationService LocalizationService { get; set; }

    [Parameter] public bool MultiSelectCostCodes { get; set; } = true;

    [Parameter] public Func<CostCode, bool> Filter { get; set; } = _ => true;

    [Parameter] public EventCallback<List<Guid>> OnSelected { get; set; }

    [Parameter] public List<Guid> PreviousSelectedGuids { get; set; }

    [Parameter] public Guid? LocationId { get; set; }

    private bool _isOpen = false;

    /// <summary>
    /// Stays null until Open first calls CreateViewModel.
    /// </summary>
    private RootViewModel _viewModel;

    private void CreateViewModel()
    {
        _viewModel = new RootViewModel();

        _viewModel.ListItems.AddRange(new[]
        {
            new ListItemViewModel
            {
                Title = L("Recents"),
                IsNextIconVisible = true,
                Action = () => _viewModel!.IsRecentsVisible = true
            },
            new ListItemViewModel
            {
                Title = L("Cost Codes"),
                IsNextIconVisible = true,
                Action = () => _viewModel!.IsCostCodesVisible = true
            }
        });

        // The Groups entry is left out when no cost-code group has members.
        if (NativeDataService.ThereAreNonEmptyGroupsWithKind(Constants.EntityTypes.CostCode))
        {
            _viewModel.ListItems.Add(new ListItemViewModel
            {
                Title = L("Groups"),
                IsNextIconVisible = true,
                Action = () => _viewModel!.IsGroupsVisible = true
            });
        }
    }

    public void Open()
    {
        _isOpen = true;
        // Rebuilding on every Open resets all visibility flags, so the picker always reopens at
        // the root menu.
        CreateViewModel();
        StateHasChanged();
    }

    private void Close()
    {
        _isOpen = false;
        StateHasChanged();
    }

    private async Task HandleCostCodeSelected(List<Guid> selectedGuids)
    {
        // Recents are recorded and the picker closed before the parent is notified, so the
        // parent's handler runs with the picker already hidden.
        NativeDataService.AddRecentEntities(Fabric.ViewModels.Utils.Constants.EntityTypes.CostCode, selectedGuids);
        Close();

        await OnSelected.InvokeAsync(selectedGuids);
    }

    /// <summary>
    /// Holds one flag per sub-view reachable from the root menu, plus the root entries in display
    /// order.
    /// </summary>
    private class RootViewModel
    {
        public bool IsRecentsVisible { get; set; }
        public bool IsGroupsVisible { get; set; }
        public bool IsCostCodesVisible { get; set; }
        public List<ListItemViewModel> ListItems = new();
    }

    private class ListItemViewModel
    {
        public bool IsNextIconVisible { get; set; }
        public string Title { get; set; } = string.Empty;
        public Action Action { get; set; } = () => { };
    }

    /// <summary>
    /// Passes the text key and any format arguments to the localization service.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
