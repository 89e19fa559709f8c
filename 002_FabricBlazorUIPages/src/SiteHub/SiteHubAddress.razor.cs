/*
 * Edits the stored address of one location. On init the location's fields are copied once into
 * private fields, which hold every edit until save. The set-to-here handler reverse-geocodes the
 * current device position and overwrites the address and coordinates. The save handler writes all
 * fields back through the data service, then raises the update callback before the close callback.
 */
using Microsoft.AspNetCore.Components;
using Fabric.Services;
using Fabric.Model.DataObjects;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.SiteHub;

public partial class SiteHubAddress
{
    [CascadingParameter] private TelerikNotification? NotificationService { get; set; }

    /// <summary>
    /// Filled from the location's Name but not passed to UpdateLocationAddress, so it is read-only
    /// here.
    /// </summary>
    private string _title = string.Empty;
    private string _address1 = string.Empty;
    private string _address2 = string.Empty;
    private string _city = string.Empty;
    private string _state = string.Empty;
    private string _zip = string.Empty;
    /// <summary>
    /// Coordinates change only when set-to-here succeeds; otherwise save writes back the loaded
    /// values.
    /// </summary>
    private double? _latitude;
    private double? _longitude;

    [Parameter][EditorRequired] public required EventCallback OnClose { get; set; }
    [Parameter][EditorRequired] public required EventCallback OnAddressUpdated { get; set; }
    [Parameter][EditorRequired] public required Guid LocationId { get; set; }

    [Inject] private IPositionService? _positionService { get; set; }
    [Inject] private INativeDataService? _nativeDataService { get; set; }
    [Inject] private IGeocodingService? _geocodingService { get; set; }
    [Inject] private ILocalizationService? _localizationService { get; set; }

    protected override Task OnInitializedAsync()
    {
        var location = _nativeDataService.FetchLocation(LocationId);
        _title = location.Name;
        _address1 = location.Address1;
        _address2 = location.Address2;
        _city = location.City;
        _state = location.State;
        _zip = location.Zip;
        _latitude = location.Latitude;
        _longitude = location.Longitude;
        return base.OnInitializedAsync();
    }

    private async void HandleSetToHereButton()
    {
        var pos = _positionService.Position;
        if (pos == null)
        {
            NotificationService?.Show(new Telerik.Blazor.Components.NotificationModel()
            {
                Text = L("Position not available"),
                ThemeColor = "warning",
                CloseAfter = 5000
            });
            return;
        }

        // The saved coordinates come from the position itself, not from the geocoded address.
        var address = await _geocodingService.GetAddressAsync(pos);
        if (address != null)
        {
            // A missing address part becomes an empty string, so it clears the earlier value
            // rather than keeping it.
            _address1 = address.Street1 ?? string.Empty;
            _address2 = address.Street2 ?? string.Empty;
            _city = address.City ?? string.Empty;
            _state = address.State ?? string.Empty;
            _zip = address.Zip ?? string.Empty;
            _latitude = pos.Latitude;
            _longitude = pos.Longitude;
            // Needed because the geocoding await finishes after the handler has already returned
            // control to Blazor.
            StateHasChanged();
        }
        else
        {
            NotificationService.Show(new Telerik.Blazor.Components.NotificationModel()
            {
                Text = L("Failed to find address"),
                ThemeColor = "warning",
                CloseAfter = 5000
            });
        }
    }

    private async Task HandleSaveButton()
    {
        _nativeDataService.UpdateLocationAddress(LocationId, _address1, _address2, _city, _state, _zip, _latitude, _longitude);
        // The update callback runs before the close callback, so the parent can refresh while this
        // component is still open.
        await OnAddressUpdated.InvokeAsync();
        await OnClose.InvokeAsync();
    }
    
    /// <summary>
    /// Routes every user-facing message through the localization service.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return _localizationService.Localize(s, args);
    }
}
