/*
 * Shows one location on a Telerik map and opens directions to it. After each render it checks
 * whether this is the first render or LocationId has changed. If so, it reloads the location and
 * takes its stored coordinates, or else geocodes its address, then centres the map with a single
 * marker. Map visibility and header text depend on whether a centre was found. The directions
 * handler reuses the loaded location and prefers coordinates over address text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Fabric.ViewModels.Utils;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.SiteHub
{
    public partial class SiteHubMap
    {
        [Inject] IAnalyticsService _analyticsService { get; set; }
        [Inject] IDirectionsService _directionsService { get; set; }
        [Inject] IGeocodingService _geocodingService { get; set; }
        [Inject] INativeDataService _nativeDataService { get; set; }
        [Inject] ILocalizationService _localizationService { get; set; }

        [Parameter]
        public Guid LocationId { get; set; }

        private TelerikMap _mapComponent;
        private double[] _center;
        private List<Marker> _markerData;
        /// <summary>
        /// Holds the id last loaded, so later renders with the same LocationId skip the reload and
        /// the geocoding call.
        /// </summary>
        private Guid _currentLocationId;
        private LocationDetail _location;
        private bool _isMapVisible;
        private string _headerText = string.Empty;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            if (firstRender || _currentLocationId != LocationId)
            {
                _currentLocationId = LocationId;
                // Clearing the old centre and markers keeps a location with neither coordinates
                // nor a usable address from showing the previous position.
                _center = null;
                _markerData = null;

                _location = _nativeDataService.FetchLocation(LocationId);

                if (_location != null)
                {
                    if (_location.Latitude.HasValue && _location.Longitude.HasValue)
                    {
                        CenterMapAndSetMarker(_location.Latitude.Value, _location.Longitude.Value);
                    }
                    else if (!_location.IsAddressMissing())
                    {
                        // The query joins the address lines, city and state with a fixed country,
                        // so empty parts leave extra spaces. If the result is null, _center stays
                        // null and the map is hidden.
                        var result = await _geocodingService.GetCoordinateAsync($"{_location.Address1} {_location.Address2} {_location.City} {_location.State} USA");
                        if (result != null)
                        {
                            CenterMapAndSetMarker(result.Latitude, result.Longitude);
                        }
                    }
                }

                // The map counts as visible only when one of the two branches above has set a
                // centre.
                _isMapVisible = _center != null;
                _headerText = _isMapVisible ? L("GET DIRECTIONS") : L("MAP");

                // StateHasChanged re-renders with the new values, and the map component, if it
                // exists yet, is asked to refresh.
                StateHasChanged();
                _mapComponent?.Refresh();
            }
        }

        private void CenterMapAndSetMarker(double latitude, double longitude)
        {
            _center = new double[] { latitude, longitude };
            _markerData = new List<Marker>
                {
                    new Marker
                    {
                        LatLng = new double[] { latitude, longitude }
                    },
                };
        }

        private void HandleGetDirections()
        {
            // _isMapVisible is true only after a non-null location was loaded, so _location can be
            // dereferenced here.
            if (_isMapVisible)
            {
                _analyticsService.Tap(AnalyticsService.Feature.FormLocation, AnalyticsService.Property.Directions);

                string location;

                // Stored coordinates are sent as "lat,lon". Otherwise address text is sent, even
                // when the map was placed by geocoding. For example, "1 Main St", "", "Austin",
                // "TX", "78701" gives "1 Main St Austin, TX 78701".
                if (_location.Latitude.HasValue && _location.Longitude.HasValue)
                {
                    location = $"{_location.Latitude.Value},{_location.Longitude.Value}";
                }
                else
                {
                    var address = (_location.Address1 + " " + _location.Address2).Trim();
                    var cityStateZip = FormatCityStateZip(_location);

                    location = address + " " + cityStateZip;
                }

                _directionsService.GetDirectionsTo(location);
            }
        }

        /// <summary>
        /// Builds the city, state and zip tail from whatever parts are present. City and state give
        /// "City, ST Zip". Only one of them gives that part, a space, then the zip. Only a zip
        /// gives the zip, and nothing gives an empty string.
        /// </summary>
        private static string FormatCityStateZip(LocationDetail location)
        {
            string text = string.Empty;

            if (!location.City.IsNullOrEmpty() && !location.State.IsNullOrEmpty())
            {
                text += $"{location.City}, {location.State} {location.Zip}";
            }
            else if (!location.City.IsNullOrEmpty())
            {
                text += location.City + " " + location.Zip;
            }
            else if (!location.State.IsNullOrEmpty())
            {
                text += location.State + " " + location.Zip;
            }
            else if (!location.Zip.IsNullOrEmpty())
            {
                text += location.Zip;
            }

            return text;
        }

        /// <summary>
        /// Passes the text and any format arguments to the localization service.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return _localizationService.Localize(s, args);
        }

        string[] _subdomains = { };
        /// <summary>
        /// The subdomain, zoom, x and y placeholders use the #= # template syntax.
        /// </summary>
        string _urlTemplate = "https://#= subdomain #.tile.openstreetmap.org/#= zoom #/#= x #/#= y #.png";
        string _attribution = "&copy; <a href='https://osm.org/copyright'>OpenStreetMap contributors</a>";

        /// <summary>
        /// The position is stored as [latitude, longitude]. Title is never set in this class.
        /// </summary>
        public class Marker
        {
            public string Title { get; set; }
            public double[] LatLng { get; set; }
        }
    }
}
