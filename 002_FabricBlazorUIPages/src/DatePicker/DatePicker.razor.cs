/*
 * Drives a date picker that lists each day from StartDate through EndDate. Each item is marked
 * selected if it appears in PreviousSelectedDates and disabled if it is in DisabledDates. In
 * single mode, tapping a day reports just that date. In multi mode, taps toggle items and Done
 * reports every selected date in list order. IsSelectAll is recomputed after each change, and Open
 * rebuilds the list from the current parameters, discarding toggles that Done never reported.
 */
using Microsoft.AspNetCore.Components;
using Fabric.Services;
using Telerik.Blazor.Components;
using Telerik.Blazor;
using Microsoft.AspNetCore.Components.Web;
using Fabric.Model.DataObjects;

namespace Fabric.Blazor.UI.Pages.DatePicker;

public partial class DatePicker
{
    private bool _isOpen = false;

    [Parameter]
    public DateOnly StartDate { get; set; }

    [Parameter]
    public DateOnly EndDate { get; set; }

    [Parameter]
    public bool MultiSelectDates { get; set; }

    [Parameter]
    public List<DateOnly> PreviousSelectedDates { get; set; } = new List<DateOnly>();

    [Parameter]
    public HashSet<DateOnly> DisabledDates { get; set; } = new HashSet<DateOnly>();

    [Parameter]
    public EventCallback<List<DateOnly>> OnSelected { get; set; }

    [Parameter]
    public EventCallback OnBack { get; set; }

    private List<ListItemViewModel> DateViewModels { get; set; } = new List<ListItemViewModel>();

    private bool IsSelectAll { get; set; }

    protected override void OnInitialized()
    {
        CreateViewModels();
    }

    private void CreateViewModels()
    {
        DateViewModels.Clear();
        
        List<DateOnly> dates = new List<DateOnly>();
        // The range includes both ends, so a three-day span yields three items. If EndDate is
        // before StartDate, the list is empty.
        for (DateOnly date = StartDate; date <= EndDate; date = date.AddDays(1))
        {
            dates.Add(date);
        }

        DateViewModels = dates.Select(dateList => new ListItemViewModel
        {
            Date = dateList,
            DateDisplay = dateList.ToString("ddd MMM d"),
            IsSelected = PreviousSelectedDates != null && PreviousSelectedDates.Any(prevDate => prevDate == dateList),
            IsDisabled = DisabledDates.Contains(dateList)
        }).ToList();

        ReEvaluateSelectAll();
    }

    private void PerformSelectAll(bool selectAll)
    {
        foreach(ListItemViewModel viewModel in DateViewModels)
        {
            // Disabled dates keep whatever selection state they were built with.
            if (!DisabledDates.Contains(viewModel.Date))
            {
                viewModel.IsSelected = selectAll;
            }
        }

        ReEvaluateSelectAll();
    }

    private void ReEvaluateSelectAll()
    {
        // Disabled items count as satisfied, so the flag is true once every enabled day is
        // selected. An empty list also yields true.
        IsSelectAll = DateViewModels.All(date => date.IsSelected || date.IsDisabled);
    }

    public void Open()
    {
        _isOpen = true;
        CreateViewModels();
        StateHasChanged();
    }

    public void Close()
    {
        _isOpen = false;
        StateHasChanged();
    }

    private async Task HandleDoneButton()
    {
        await PerformSelection();
    }

    private async Task HandleSingleItemSelected(ListItemViewModel model)
    {
        await PerformSingleSelection(model);
    }

    /// <summary>
    /// Reports the selected dates in chronological order without closing the picker. An empty list
    /// is reported if nothing is selected.
    /// </summary>
    public async Task PerformSelection()
    {
        List<DateOnly> selectedDates = DateViewModels
            .Where(e => e.IsSelected)
            .Select(e => e.Date)
            .ToList();
        await OnSelected.InvokeAsync(selectedDates);
    }

    private async Task PerformSingleSelection(ListItemViewModel model)
    {
        // Reports only the tapped date and leaves every item's IsSelected unchanged.
        List<DateOnly> selectedDates = new List<DateOnly>();
        selectedDates.Add(model.Date);
        await OnSelected.InvokeAsync(selectedDates);
    }

    private void PerformMultiSelection(ListItemViewModel model)
    {
        // Taps on disabled items change nothing and leave IsSelectAll as it was.
        if (model.IsDisabled)
            return;

        model.IsSelected = !model.IsSelected;
        ReEvaluateSelectAll();
    }

    [Inject] private ILocalizationService LocalizationService { get; set; }

    [Inject] private IDeviceInfoService DeviceInfoService { get; set; }

    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    private class ListItemViewModel
    {
        public DateOnly Date { get; set; }
        public string DateDisplay { get; set; }
        public bool IsSelected { get; set; }
        public bool IsDisabled { get; set; }
    }
}
