/*
 * Blazor page that lets a user choose a date and an employee, then draws that employee's recorded
 * crumbs for the day on a Telerik map over OpenStreetMap tiles. OnInitialized fills the employee
 * drop-down and the unsent-crumb message. Closing the date picker on a new date, or picking an
 * employee, runs UpdateMap once both are set. UpdateMap reads the crumbs, rebuilds the clock-in
 * and clock-out markers, the GeoJSON line, the zoom and the center, then triggers a re-render.
 * BuildRenderTree reads only these shared fields, so any field UpdateMap changes reaches the
 * screen on the next render.
 */
namespace Fabric.Blazor.UI.Pages.Geotrakker
{
    using System.Linq.Expressions;
    using Model.DataObjects;
    using Services;
    using Shared;
    using Telerik.Blazor;
    using Telerik.Blazor.Components;
    using ViewModels.Extensions;
    using ViewModels.Models;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;

    /// <summary>
    /// Page that shows an employee's recorded tracks for a selected day on a map.
    /// </summary>
    [Route("/geotrakker")]
    public class Geotrakker : ComponentBase
    {
        /// <summary>
        /// Gets or sets the application preferences service.
        /// </summary>
        [Inject]
        private IAppPrefsService AppPrefsService { get; set; } = default!;

        /// <summary>
        /// Gets or sets the native data service.
        /// </summary>
        [Inject]
        private INativeDataService NativeDataService { get; set; } = default!;

        /// <summary>
        /// Gets or sets the native data service.
        /// </summary>
        [Inject]
        private INativeDataService _nativeDataService { get; set; } = default!;

        /// <summary>
        /// Gets or sets the localization service.
        /// </summary>
        [Inject]
        private ILocalizationService _localizationService { get; set; } = default!;

        private string[] _subdomains = new string[0];

        /// <summary>
        /// Kendo-style tile template: the map fills the subdomain, zoom, x and y placeholders for
        /// each tile it requests.
        /// </summary>
        private string _urlTemplate = "https://#= subdomain #.tile.openstreetmap.org/#= zoom #/#= x #/#= y #.png";

        private string _attribution = "&copy; <a href='https://osm.org/copyright'>OpenStreetMap contributors</a>";

        /// <summary>
        /// GeoJSON FeatureCollection text for the shape layer, rebuilt by UpdateMap; empty until
        /// the first successful load.
        /// </summary>
        private string _lines = string.Empty;

        /// <summary>
        /// Initial map zoom, set by UpdateMap to 13, 11 or 9 from the spread of the crumbs.
        /// </summary>
        private int _zoom = 1;

        /// <summary>
        /// Drop-down source built once in OnInitialized; each item pairs a formatted employee name
        /// with that employee's Id.
        /// </summary>
        private List<ListItemViewModel> _listItemCache = new List<ListItemViewModel>();

        /// <summary>
        /// Captured by the reference capture in BuildRenderTree; stays unset until the map has
        /// rendered at least once.
        /// </summary>
        private TelerikMap _mapComponent = default!;

        private string _unsentTraks = string.Empty;

        /// <summary>
        /// Map center as [latitude, longitude], the midpoint of the crumbs' bounding box.
        /// </summary>
        private double[] _center = Array.Empty<double>();

        /// <summary>
        /// Marker lists for the two marker layers. UpdateMap replaces them with new lists, so each
        /// load starts empty.
        /// </summary>
        List<Marker> _markersClockIn = [];
        List<Marker> _markersClockOut = [];

        /// <summary>
        /// Gets or sets the host access used to dismiss the page.
        /// </summary>
        [CascadingParameter]
        public required IBlazorHostAccess HostAccess { get; set; } = default!;

        /// <summary>
        /// Renders the page layout.
        /// </summary>
        /// <param name="builder">The render tree builder.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match each frame across
            // renders; they must stay unique and must not be computed at run time.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "full-height");

            builder.OpenComponent<NavigationBar>(2);
            builder.AddComponentParameter(3, "Title", "GeoTrakker");
            // Closing the navigation bar asks the cascaded host to dismiss the page; the
            // null-conditional call skips this when no host is set.
            builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, () => HostAccess?.Dismiss()));
            builder.CloseComponent();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "flex-column-90-height");

            builder.OpenComponent<TelerikDatePicker<DateTime>>(7);
            builder.AddComponentParameter(8, "Format", "MM/dd/yyyy");
            builder.AddComponentParameter(9, "Class", "readonly-dateinput data-test-date");
            builder.AddComponentParameter(10, "AdaptiveMode", AdaptiveMode.None);
            // The reload is tied to the picker closing, not to ValueChanged, so the handler runs
            // once per selection. It compares the value against _previousSelectedDate to skip a
            // close with no change.
            builder.AddComponentParameter(11, "OnClose", EventCallback.Factory.Create<DatePickerCloseEventArgs>(this, DateChangedHandler));
            builder.AddComponentParameter(12, "Value", _selectedDate);
            // Two-way binding: ValueChanged only stores the picked date, and ValueExpression lets
            // the Telerik picker identify the bound field.
            builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => _selectedDate = value));
            builder.AddComponentParameter(14, "ValueExpression", (Expression<Func<DateTime>>)(() => _selectedDate));
            builder.CloseComponent();

            builder.OpenComponent<TelerikDropDownList<ListItemViewModel, Guid>>(15);
            builder.AddComponentParameter(16, "Data", _listItemCache);
            builder.AddComponentParameter(17, "TextField", "Title");
            builder.AddComponentParameter(18, "ValueField", "Id");
            // Guid.Empty reaches the handler when no employee is chosen, and the handler then
            // hides both the map and the warning.
            builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<Guid>(this, g => EmployeeChangedHandler(g)));
            builder.AddComponentParameter(20, "DefaultText", L("Select employee"));
            builder.AddComponentParameter(21, "Filterable", true);
            builder.AddComponentParameter(22, "FilterOperator", StringFilterOperator.Contains);
            builder.CloseComponent();

            // The map is left out of the tree while hidden, so _center, _zoom and the layer data
            // are read only after UpdateMap has set them.
            if (_isMapVisible)
            {
                builder.OpenComponent<TelerikMap>(23);
                // Zoom and Center are passed each render, but the map is also told to Refresh in
                // UpdateMap so it redraws with the new values.
                builder.AddComponentParameter(24, "Zoom", (double)_zoom);
                builder.AddComponentParameter(25, "Center", _center);
                builder.AddComponentParameter(26, "class", "flex-grow-100");
                builder.AddAttribute(27, "ChildContent", (RenderFragment)(mapBuilder =>
                {
                    mapBuilder.OpenComponent<MapLayers>(28);
                    mapBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(layersBuilder =>
                    {
                        layersBuilder.OpenComponent<MapLayer>(30);
                        layersBuilder.AddComponentParameter(31, "Type", MapLayersType.Shape);
                        // Shape layer drawn from the GeoJSON string in _lines, a blue half-opaque
                        // fill with a 15-wide red stroke.
                        layersBuilder.AddComponentParameter(32, "Data", _lines);
                        layersBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(shapeBuilder =>
                        {
                            shapeBuilder.OpenComponent<MapLayerShapeSettings>(34);
                            shapeBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(settingsBuilder =>
                            {
                                settingsBuilder.OpenComponent<MapLayerShapeSettingsStyle>(36);
                                settingsBuilder.AddAttribute(37, "ChildContent", (RenderFragment)(styleBuilder =>
                                {
                                    styleBuilder.OpenComponent<MapLayerShapeSettingsStyleFill>(38);
                                    styleBuilder.AddComponentParameter(39, "Color", "#0000ff");
                                    styleBuilder.AddComponentParameter(40, "Opacity", 0.5);
                                    styleBuilder.CloseComponent();

                                    styleBuilder.OpenComponent<MapLayerShapeSettingsStyleStroke>(41);
                                    styleBuilder.AddComponentParameter(42, "Color", "#FF5959");
                                    styleBuilder.AddComponentParameter(43, "Width", 15d);
                                    styleBuilder.CloseComponent();
                                }));
                                settingsBuilder.CloseComponent();
                            }));
                            shapeBuilder.CloseComponent();
                        }));
                        layersBuilder.CloseComponent();

                        // Clock-in and clock-out markers sit in separate layers so each can use
                        // its own template; each marker's location is read from its LatLng
                        // property.
                        layersBuilder.OpenComponent<MapLayer>(44);
                        layersBuilder.AddComponentParameter(45, "Type", MapLayersType.Marker);
                        layersBuilder.AddComponentParameter(46, "Data", _markersClockIn);
                        layersBuilder.AddComponentParameter(47, "LocationField", "LatLng");
                        layersBuilder.AddComponentParameter(48, "TitleField", "Title");
                        layersBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(markerBuilder =>
                        {
                            markerBuilder.OpenComponent<MapLayerMarkerSettings>(50);
                            markerBuilder.AddComponentParameter(51, "Template", "<div class='pin-Clock-In'>1</div>");
                            markerBuilder.CloseComponent();
                        }));
                        layersBuilder.CloseComponent();

                        layersBuilder.OpenComponent<MapLayer>(52);
                        layersBuilder.AddComponentParameter(53, "Type", MapLayersType.Marker);
                        layersBuilder.AddComponentParameter(54, "Data", _markersClockOut);
                        layersBuilder.AddComponentParameter(55, "LocationField", "LatLng");
                        layersBuilder.AddComponentParameter(56, "TitleField", "Title");
                        layersBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(markerBuilder =>
                        {
                            markerBuilder.OpenComponent<MapLayerMarkerSettings>(58);
                            markerBuilder.AddComponentParameter(59, "Template", "<div class='pin-Clock-Out'>2</div>");
                            markerBuilder.CloseComponent();
                        }));
                        layersBuilder.CloseComponent();

                        // The tile layer is declared after the shape and marker layers.
                        layersBuilder.OpenComponent<MapLayer>(60);
                        layersBuilder.AddComponentParameter(61, "Type", MapLayersType.Tile);
                        layersBuilder.AddComponentParameter(62, "Attribution", _attribution);
                        layersBuilder.AddComponentParameter(63, "Subdomains", _subdomains);
                        layersBuilder.AddComponentParameter(64, "UrlTemplate", _urlTemplate);
                        layersBuilder.CloseComponent();
                    }));
                    mapBuilder.CloseComponent();
                }));
                // Keeps a handle to the live map so UpdateMap can call Refresh on it.
                builder.AddComponentReferenceCapture(65, component => _mapComponent = (TelerikMap)component);
                builder.CloseComponent();
            }

            // Shown only when the crumb list for the chosen employee and date is empty.
            if (_isNoTracksWarningVisible)
            {
                builder.OpenElement(66, "label");
                builder.AddAttribute(67, "class", "center-in-parent");
                builder.AddContent(68, L("No traks for date"));
                builder.CloseElement();
            }

            // The unsent-crumb message is always rendered, whether or not the map is visible.
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "unset-track");
            builder.AddContent(71, _unsentTraks);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Method invoked when the component is ready to start, having received its
        /// initial parameters from its parent in the render tree.
        /// </summary>
        protected override void OnInitialized()
        {
            // Both dates start equal, so closing the picker without changing the day does not
            // reload.
            _selectedDate = DateTime.Today;
            _previousSelectedDate = _selectedDate;
            _isMapVisible = false;
            _isNoTracksWarningVisible = false;

            // Employee names are formatted once here; the list is not refreshed while the page is
            // open.
            var employees = NativeDataService.FetchEmployeesInViewset();
            _listItemCache = employees.Select(e =>
                new ListItemViewModel()
                {
                    Title = e.FormatName(AppPrefsService),
                    Id = e.EmployeeId,
                }).ToList();

            int unsentTraks = NativeDataService.GetUnsentCrumbCount();

            // Picks the singular or plural message. A count below zero matches no case and leaves
            // the text empty.
            switch (unsentTraks)
            {
                case 0:
                    _unsentTraks = L("All traks have been sent");
                    break;
                case 1:
                    _unsentTraks = L("1 trak to send");
                    break;
                case > 1:
                    _unsentTraks = L("{0} traks to send", unsentTraks);
                    break;
            }
        }


        private bool _isMapVisible;

        private bool _isNoTracksWarningVisible;

        private DateTime _selectedDate;

        private DateTime _previousSelectedDate;

        private Guid _selectedEmployee;

        /// <summary>
        /// Codes that crumb.Kind is compared against; crumbs of any other kind still join the line
        /// and the bounds but get no marker.
        /// </summary>
        enum ClockTypes : int
        {
            ClockIn = 2,
            ClockOut = 3
        }

        /// <summary>
        /// async void is required because the picker callback is bound to this method. Any await
        /// runs after the callback has already returned.
        /// </summary>
        private async void DateChangedHandler()
        {
            if (!_previousSelectedDate.Equals(_selectedDate))
            {
                _previousSelectedDate = _selectedDate;

                // With no employee chosen yet, only the date is recorded; the map loads later,
                // when an employee is picked.
                if (_selectedEmployee != Guid.Empty)
                {
                    await UpdateMap();
                }
            }
        }

        /// <summary>
        /// Stores the selection first so that a later date change can reuse it.
        /// </summary>
        private async void EmployeeChangedHandler(Guid value)
        {
            _selectedEmployee = value;

            if (value != Guid.Empty)
            {
                await UpdateMap();
            }
            else
            {
                // Clearing the employee hides the map and the warning, but the old marker and line
                // data stay in the fields.
                _isMapVisible = false;
                _isNoTracksWarningVisible = false;
            }
        }

        private async Task UpdateMap()
        {
            // SpecifyKind only marks the picked date as local time; the clock value itself is not
            // shifted.
            var crumbs = NativeDataService.GetCrumbs(_selectedEmployee, DateTime.SpecifyKind(_selectedDate, DateTimeKind.Local));

            // null and an empty list are treated differently: null hides everything, while an
            // empty list shows the "no traks" warning.
            if (crumbs == null)
            {
                _isMapVisible = false;
                _isNoTracksWarningVisible = false;
            }
            else if (crumbs.Count == 0)
            {
                _isMapVisible = false;
                _isNoTracksWarningVisible = true;
            }
            else
            {
                _isMapVisible = true;
                _isNoTracksWarningVisible = false;

                _markersClockIn = [];
                _markersClockOut = [];

                // The bounds are seeded from the first crumb, so a list with one point gives a
                // zero-size box. That falls in the closest zoom, 13.
                double minX = crumbs.First().Latitude;
                double maxX = crumbs.First().Latitude;
                double minY = crumbs.First().Longitude;
                double maxY = crumbs.First().Longitude;

                // lineData starts as null, and that null marks the first point. Concatenating onto
                // null yields just the new text, so the first pair gets no leading comma.
                string lineData = default!;

                foreach (var crumb in crumbs)
                {
                    if (crumb.Kind == (int)ClockTypes.ClockIn)
                    {
                        _markersClockIn.Add(new Marker { LatLng = [crumb.Latitude, crumb.Longitude] });
                    }
                    else if (crumb.Kind == (int)ClockTypes.ClockOut)
                    {
                        _markersClockOut.Add(new Marker { LatLng = [crumb.Latitude, crumb.Longitude] });
                    }

                    if (crumb.Latitude > maxX)
                    {
                        maxX = crumb.Latitude;
                    }

                    if (crumb.Latitude < minX)
                    {
                        minX = crumb.Latitude;
                    }

                    if (crumb.Longitude > maxY)
                    {
                        maxY = crumb.Longitude;
                    }

                    if (crumb.Longitude < minY)
                    {
                        minY = crumb.Longitude;
                    }

                    if (lineData == null)
                    {
                        // GeoJSON positions are written longitude first, while the markers and
                        // _center use latitude first.
                        lineData += $"[{crumb.Longitude},{crumb.Latitude}]";
                    }
                    else
                    {
                        lineData += $",[{crumb.Longitude},{crumb.Latitude}]";
                    }
                }

                // Set map initial zoom and center
                var distX = maxX - minX;
                // Example: latitudes 40.000 to 40.020 and longitudes -74.005 to -74.000 give distX
                // 0.02 and distY 0.005. The larger, 0.02, is below 0.03 but not 0.01, so the zoom
                // is 11.
                var distY = maxY - minY;
                double maxDist;

                if (distX > distY)
                {
                    maxDist = distX;
                }
                else
                {
                    maxDist = distY;
                }

                if (maxDist < 0)
                {
                    maxDist *= -1;
                }

                // Spans are in degrees. Under 0.01 gives zoom 13, under 0.03 gives 11, and
                // anything wider gives 9.
                if (maxDist < .01)
                {
                    _zoom = 13;
                }
                else if (maxDist < .03)
                {
                    _zoom = 11;
                }
                else
                {
                    _zoom = 9;
                }

                // Bounding-box midpoint; for the example above this is [40.01, -74.0025].
                _center = [(maxX + minX) / 2, (maxY + minY) / 2];

                // Wraps every point in one MultiLineString whose single inner line runs through
                // the crumbs in list order. The doubled braces are escapes inside the interpolated
                // string.
                _lines = $"{{\"type\":\"FeatureCollection\",\"features\":[{{\"type\":\"Feature\",\"geometry\":{{\"type\":\"MultiLineString\",\"coordinates\":[[{lineData}]]}}}}]}}";
            }

            // On a first load the map has not been rendered yet, so there is no reference to
            // refresh; the re-render below builds the map with the new data instead.
            if (_mapComponent != null)
            {
                _mapComponent.Refresh();
            }

            // InvokeAsync queues the re-render on the component's dispatcher, because this method
            // is reached from async void handlers.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Forwards to the localization service; any args fill the numbered placeholders in the
        /// text, as in "{0} traks to send".
        /// </summary>
        private string L(string s, params object[] args)
        {
            return _localizationService.Localize(s, args);
        }

        /// <summary>
        /// A map marker with title and lat-long.
        /// </summary>
        public class Marker
        {
            /// <summary>
            /// Gets or sets the marker title.
            /// </summary>
            public string Title { get; set; } = default!;

            /// <summary>
            /// Gets or sets the lat-long coordinates of the marker.
            /// </summary>
            public double[] LatLng { get; set; } = default!;
        }

        /// <summary>
        /// List item consisting of a title and GUID.
        /// </summary>
        private class ListItemViewModel
        {
            /// <summary>
            /// Gets or sets the list item title.
            /// </summary>
            public string Title { get; set; } = string.Empty;

            /// <summary>
            /// Gets or sets the list item ID.
            /// </summary>
            public Guid Id { get; set; } = Guid.Empty;
        }
    }
}
