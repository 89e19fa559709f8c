/*
 * Code-behind for a picker that, each time it is opened, builds a short menu of list entries whose
 * actions switch on one visibility flag of the view model. A chosen location Guid is saved as a
 * recent location, the picker closes, and then the parent is notified through OnSelected.
 * _viewModel is only created by Open, so Open has to run before the view model is used.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using EntityTypes = Fabric.ViewModels.Utils.Constants.EntityTypes;

#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. 

namespace Fabric.Blazor.UI.Pages.LocationPicker;

public partial class LocationPicker
{
    [CascadingParameter]
    TelerikNotification NotificationService { get; set; }
    [Inject]
    IDeviceInfoService DeviceInfoService { get; set; }
    [Inject]
    INativeDataService NativeDataService { get; set; }
    [Inject]
    IAppPrefsService AppPrefsService { get; set; }
    [Inject]
    ILocalizationService LocalizationService { get; set; }

    /// <summary>
    /// View state for one open picker. The three flags start false and are set only by the entry
    /// actions.
    /// </summary>
    private class RootViewModel
    {
        public bool IsRecentsVisible { get; set; }
        public bool IsGroupsVisible { get; set; }
        public bool IsLocationsVisible { get; set; }

        public List<ListItemViewModel> ListItems = new();
    }
    private class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public bool IsNextIconVisible { get; set; }
        public Action Action { get; set; } = () => { };
    }

    bool _isOpen;
    RootViewModel _viewModel;

    [Parameter]
    public EventCallback<Guid> OnSelected { get; set; }
    [Parameter]
    public bool ShowActivity { get; set; }

    /// <summary>
    /// Runs again on every Open, so all visibility flags go back to false and the Groups entry
    /// reflects the data at that moment.
    /// </summary>
    void CreateViewModels()
    {
        _viewModel = new RootViewModel();
        _viewModel.ListItems.AddRange(new[]
        {
            new ListItemViewModel()
            {
                Title = L("Recents"),
                IsNextIconVisible = true,
                Action = () =>
                {
                    _viewModel.IsRecentsVisible = true;
                }
            },
            new ListItemViewModel()
            {
                Title = L("Locations"),
                IsNextIconVisible = true,
                Action = () =>
                {
                    _viewModel.IsLocationsVisible = true;
                }
            }
        });
        // The list has two entries, Recents and Locations, or three when location groups with
        // content exist. Groups is always added last.
        if (NativeDataService.ThereAreNonEmptyGroupsWithKind(EntityTypes.Location))
        {
            _viewModel.ListItems.Add(new ListItemViewModel()
            {
                Title = L("Groups"),
                IsNextIconVisible = true,
                Action = () =>
                {
                    _viewModel.IsGroupsVisible = true;
                }
            });
        }
    }
    /// <summary>
    /// The flag is set and the view model built before the re-render is requested, so the render
    /// never sees a null _viewModel.
    /// </summary>
    public void Open()
    {
        _isOpen = true;
        CreateViewModels();
        StateHasChanged();
    }
    void Close()
    {
        _isOpen = false;
        StateHasChanged();
    }
    /// <summary>
    /// The Guid is stored as a recent before anything else. Close requests a re-render before the
    /// parent's OnSelected callback is awaited.
    /// </summary>
    async Task HandleLocationSelected(Guid selectedGuid)
    {
        NativeDataService.AddRecentEntities(EntityTypes.Location, new List<Guid> { selectedGuid });
        Close();
        await OnSelected.InvokeAsync(selectedGuid);
    }
    /// <summary>
    /// Passes the text and any format arguments on to LocalizationService.
    /// </summary>
    string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
