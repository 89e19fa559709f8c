/*
 * Shows the device's current position as a table of status, coordinates, altitude, accuracy and
 * last-update time, above a fixed-zoom map with one marker. OnInitialized starts the position
 * service and picks the first source. It then calls Refresh, which copies the service status and
 * the selected source's position into the text fields and flags that BuildRenderTree reads. After
 * the first render, a repeating timer calls Refresh every 100 seconds, which re-renders through
 * InvokeAsync and redraws the map. Closing the page stops the service and the timer, then goes
 * back in browser history or dismisses the host.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Microsoft.JSInterop;
using Fabric.Services;
using Fabric.Blazor.UI.Shared;

namespace Fabric.Blazor.UI.Pages.CurrentPosition
{
    [Route("/currentposition")]
    public class CurrentPosition : ComponentBase
    {
        /// <summary>
        /// Added as a bare attribute name, with no value, to each element and markup cell this
        /// component emits, so styles scoped to that attribute reach them.
        /// </summary>
        private const string CssScope = "b-bgrtqnqd97";

        [Inject] private IJSRuntime _jsRuntime { get; set; }
        [Inject] private INativeDataService _nativeDataService { get; set; }
        [Inject] private ILocalizationService _localizationService { get; set; }
        [Inject] private IPositionService _positionService { get; set; }

        /// <summary>
        /// Marked required, yet the close path still reaches it with a null check; the Fix button
        /// path calls it directly.
        /// </summary>
        [CascadingParameter] public required IBlazorHostAccess HostAccess { get; set; }

        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it stays null until the map has
        /// rendered once; Refresh guards for that.
        /// </summary>
        private TelerikMap _mapComponent;
        private string[] _subdomains = Array.Empty<string>();
        private string _urlTemplate = "https://#= subdomain #.tile.openstreetmap.org/#= zoom #/#= x #/#= y #.png";
        private string _attribution = "&copy; <a href='https://osm.org/copyright'>OpenStreetMap contributors</a>";
        /// <summary>
        /// Null until Refresh sees a position, so the map first renders with no center. When a
        /// later position goes missing, the old value is kept.
        /// </summary>
        private double[] _center;
        private List<Source> _sources = new List<Source>();
        /// <summary>
        /// Holds the Name of the chosen source; Refresh uses it to look up which source's position
        /// to show.
        /// </summary>
        private string _selectedSource = string.Empty;
        /// <summary>
        /// Always replaced by a new one-item list rather than changed in place, so the map layer
        /// receives a new Data reference each time.
        /// </summary>
        private List<Marker> _markerData;
        /// <summary>
        /// 100000 ms gives one Refresh every 100 seconds. AutoReset is left at its default, so the
        /// timer keeps firing until HandleCloseButton stops it.
        /// </summary>
        private System.Timers.Timer _updateTimer = new System.Timers.Timer(100000);
        private string _statusText = string.Empty;
        private string _positionText = string.Empty;
        private string _altitudeText = string.Empty;
        private string _accuracyText = string.Empty;
        private string _lastUpdatedText = string.Empty;
        private string _geoTrakkerText = string.Empty;
        /// <summary>
        /// Set only when the service reports more than one source, so a single source never shows
        /// the dropdown.
        /// </summary>
        private bool _isSourceVisible;
        private bool _isGeoTrakkerVisible;
        private bool _isFixButtonVisible;
        private bool _isAccuracyAlertVisible;
        private bool _isLastUpdatedAlertVisible;

        /// <summary>
        /// Row type for the source dropdown; TextField and ValueField both point at Name, so the
        /// bound value is the name string itself.
        /// </summary>
        public class Source
        {
            public string Name { get; set; } = string.Empty;
        }

        public class Marker
        {
            public string Title { get; set; }
            /// <summary>
            /// Assigned the same array instance as _center, so the marker and the map center always
            /// hold the same coordinates.
            /// </summary>
            public double[] LatLng { get; set; }
        }

        /// <summary>
        /// Builds the markup by hand. Each sequence number is a fixed constant that the renderer's
        /// diff uses to match frames between renders, so edits must keep them literal and in
        /// increasing order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "full-height");
            builder.AddAttribute(2, CssScope);

            builder.OpenComponent<NavigationBar>(3);
            builder.AddComponentParameter(4, "Title", L("Current Position"));
            builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, HandleCloseButton));
            builder.CloseComponent();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "current-position-wrapper");
            builder.AddAttribute(9, CssScope);

            builder.OpenElement(10, "table");
            builder.AddAttribute(11, CssScope);

            // Source
            if (_isSourceVisible)
            {
                builder.OpenElement(12, "tr");
                builder.AddAttribute(13, CssScope);
                builder.OpenElement(14, "td");
                builder.AddAttribute(15, "class", "td-left-panel");
                builder.AddAttribute(16, CssScope);
                builder.AddContent(17, L("Source"));
                builder.CloseElement();
                builder.OpenElement(19, "td");
                builder.AddAttribute(20, CssScope);
                builder.OpenComponent<TelerikDropDownList<Source, string>>(21);
                builder.AddComponentParameter(22, "Data", _sources);
                builder.AddComponentParameter(23, "TextField", "Name");
                builder.AddComponentParameter(24, "ValueField", "Name");
                builder.AddComponentParameter(25, "Value", _selectedSource);
                // Picking a source only updates _selectedSource and re-renders. The shown values
                // switch to the new source on the next Refresh, which the timer triggers.
                builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _selectedSource = value; }));
                builder.AddComponentParameter(27, "ValueExpression", (Expression<Func<string>>)(() => _selectedSource));
                builder.CloseComponent();
                builder.CloseElement();
                // Empty third cell keeps this row's column count equal to the Status, Accuracy and
                // Last Updated rows, which use that cell for alerts.
                builder.AddMarkupContent(28, "<td class=\"td-alert-panel\" " + CssScope + "></td>");
                builder.CloseElement();
            }

            // Status
            builder.OpenElement(29, "tr");
            builder.AddAttribute(30, CssScope);
            builder.OpenElement(31, "td");
            builder.AddAttribute(32, "class", "td-left-panel");
            builder.AddAttribute(33, CssScope);
            builder.AddContent(34, L("Status"));
            builder.CloseElement();
            builder.OpenElement(36, "td");
            builder.AddAttribute(37, CssScope);
            builder.AddContent(38, _statusText);
            builder.CloseElement();
            builder.OpenElement(40, "td");
            builder.AddAttribute(41, "class", "td-alert-panel");
            builder.AddAttribute(42, CssScope);
            // True for Denied and for any status other than FixAcquired and Acquiring, which are
            // the cases where system settings can help.
            if (_isFixButtonVisible)
            {
                builder.OpenComponent<TelerikButton>(43);
                builder.AddComponentParameter(44, "ThemeColor", "primary");
                builder.AddComponentParameter(45, "Class", "height-20");
                builder.AddComponentParameter(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleFixButton));
                builder.AddAttribute(47, "ChildContent", (RenderFragment)(builder2 => builder2.AddContent(48, L("Fix"))));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Position
            builder.OpenElement(50, "tr");
            builder.AddAttribute(51, CssScope);
            builder.OpenElement(52, "td");
            builder.AddAttribute(53, "class", "td-left-panel");
            builder.AddAttribute(54, CssScope);
            builder.AddContent(55, L("Position"));
            builder.CloseElement();
            builder.OpenElement(57, "td");
            builder.AddAttribute(58, CssScope);
            builder.AddContent(59, _positionText);
            builder.CloseElement();
            builder.AddMarkupContent(60, "<td class=\"td-alert-panel\" " + CssScope + "></td>");
            builder.CloseElement();

            // Altitude
            builder.OpenElement(62, "tr");
            builder.AddAttribute(63, CssScope);
            builder.OpenElement(64, "td");
            builder.AddAttribute(65, "class", "td-left-panel");
            builder.AddAttribute(66, CssScope);
            builder.AddContent(67, L("Altitude"));
            builder.CloseElement();
            builder.OpenElement(69, "td");
            builder.AddAttribute(70, CssScope);
            builder.AddContent(71, _altitudeText);
            builder.CloseElement();
            builder.AddMarkupContent(72, "<td class=\"td-alert-panel\" " + CssScope + "></td>");
            builder.CloseElement();

            // Accuracy
            builder.OpenElement(74, "tr");
            builder.AddAttribute(75, CssScope);
            builder.OpenElement(76, "td");
            builder.AddAttribute(77, "class", "td-left-panel");
            builder.AddAttribute(78, CssScope);
            builder.AddContent(79, L("Accuracy"));
            builder.CloseElement();
            builder.OpenElement(81, "td");
            builder.AddAttribute(82, CssScope);
            builder.AddContent(83, _accuracyText);
            builder.CloseElement();
            builder.OpenElement(85, "td");
            builder.AddAttribute(86, "class", "td-alert-panel");
            builder.AddAttribute(87, CssScope);
            if (_isAccuracyAlertVisible)
            {
                builder.OpenComponent<TelerikSvgIcon>(88);
                builder.AddComponentParameter(89, "Icon", SvgIcon.ExclamationCircle);
                builder.AddComponentParameter(90, "ThemeColor", "error");
                builder.AddComponentParameter(91, "Class", "icon-square-20");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Last Updated
            builder.OpenElement(93, "tr");
            builder.AddAttribute(94, CssScope);
            builder.OpenElement(95, "td");
            builder.AddAttribute(96, "class", "td-left-panel");
            builder.AddAttribute(97, CssScope);
            builder.AddContent(98, L("Last Updated"));
            builder.CloseElement();
            builder.OpenElement(100, "td");
            builder.AddAttribute(101, CssScope);
            builder.AddContent(102, _lastUpdatedText);
            builder.CloseElement();
            builder.OpenElement(104, "td");
            builder.AddAttribute(105, "class", "td-alert-panel");
            builder.AddAttribute(106, CssScope);
            if (_isLastUpdatedAlertVisible)
            {
                builder.OpenComponent<TelerikSvgIcon>(107);
                builder.AddComponentParameter(108, "Icon", SvgIcon.ExclamationCircle);
                builder.AddComponentParameter(109, "ThemeColor", "error");
                builder.AddComponentParameter(110, "Class", "icon-square-20");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // GeoTrakker
            if (_isGeoTrakkerVisible)
            {
                builder.OpenElement(111, "tr");
                builder.AddAttribute(112, CssScope);
                // This row has only two cells, and its label is literal text rather than a call to
                // L.
                builder.AddMarkupContent(113, "<td class=\"td-left-panel\" " + CssScope + ">GeoTrakker</td>");
                builder.OpenElement(114, "td");
                builder.AddAttribute(115, CssScope);
                builder.AddContent(116, _geoTrakkerText);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            // Map
            builder.OpenComponent<TelerikMap>(118);
            // Zoom, MinZoom and MaxZoom are all 12 and panning and zooming are off, so the user
            // cannot move the map; it only follows _center.
            builder.AddComponentParameter(119, "Zoom", (double?)12);
            builder.AddComponentParameter(120, "Pannable", (bool?)false);
            builder.AddComponentParameter(121, "Zoomable", (bool?)false);
            builder.AddComponentParameter(122, "Center", _center);
            builder.AddComponentParameter(123, "WrapAround", (bool?)false);
            builder.AddComponentParameter(124, "MinZoom", (double?)12);
            builder.AddComponentParameter(125, "MaxZoom", (double?)12);
            builder.AddComponentParameter(126, "class", "flex-grow-100");
            builder.AddAttribute(127, "ChildContent", (RenderFragment)(builder2 =>
            {
                builder2.OpenComponent<MapLayers>(128);
                builder2.AddAttribute(129, "ChildContent", (RenderFragment)(builder3 =>
                {
                    builder3.OpenComponent<MapLayer>(130);
                    // The marker layer reads LatLng and Title from each Marker through the field
                    // names given below.
                    builder3.AddComponentParameter(131, "Type", (MapLayersType?)MapLayersType.Marker);
                    builder3.AddComponentParameter(132, "Data", _markerData);
                    builder3.AddComponentParameter(133, "LocationField", "LatLng");
                    builder3.AddComponentParameter(134, "TitleField", "Title");
                    builder3.CloseComponent();

                    builder3.OpenComponent<MapLayer>(136);
                    builder3.AddComponentParameter(137, "Type", (MapLayersType?)MapLayersType.Tile);
                    builder3.AddComponentParameter(138, "Attribution", _attribution);
                    builder3.AddComponentParameter(139, "Subdomains", _subdomains);
                    builder3.AddComponentParameter(140, "UrlTemplate", _urlTemplate);
                    builder3.CloseComponent();
                }));
                builder2.CloseComponent();
            }));
            // The captured reference lets Refresh ask the map to redraw after the timer changes
            // _center.
            builder.AddComponentReferenceCapture(141, value => _mapComponent = (TelerikMap)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Refresh runs here, before the first render, so the table starts with real status text
        /// instead of empty strings.
        /// </summary>
        protected override void OnInitialized()
        {
            _positionService.Start();

            var _positionServiceSources = _positionService.Sources;
            // With no sources, _selectedSource stays empty, Refresh finds no matching position and
            // every value shows "-".
            if (_positionServiceSources.Any())
                _selectedSource = _positionServiceSources.First().Name;
            // The _sources list feeds only the dropdown, so it is filled only in the case where
            // the dropdown is shown.
            if (_positionServiceSources.Count > 1)
            {
                _isSourceVisible = true;
                foreach (var source in _positionServiceSources)
                    _sources.Add(new Source { Name = source.Name });
            }

            Refresh();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            // The Elapsed handler is attached only on the first render, so later renders never add
            // duplicate handlers or restart the timer.
            if (firstRender)
            {
                _updateTimer.Elapsed += (source, e) =>
                {
                    Refresh();
                };
                _updateTimer.Start();
            }
        }

        /// <summary>
        /// Called both on the render thread and from timer threads. It only assigns fields and then
        /// schedules the re-render through the dispatcher.
        /// </summary>
        private void Refresh()
        {
            switch (_positionService.Status)
            {
                case PositionServiceStatus.FixAcquired:
                    _statusText = L("Fix Acquired");
                    _isFixButtonVisible = false;
                    break;
                case PositionServiceStatus.Acquiring:
                    _statusText = L("Acquiring Fix");
                    _isFixButtonVisible = false;
                    break;
                case PositionServiceStatus.Denied:
                    _statusText = L("Permission Denied");
                    _isFixButtonVisible = true;
                    break;
                default:
                    _statusText = L("Location Services Disabled");
                    _isFixButtonVisible = true;
                    break;
            }

            // Looks up the source by name on each call, so a change to _selectedSource or to the
            // service's source list takes effect on the next tick.
            var position = _positionService.Sources.FirstOrDefault(x => x.Name == _selectedSource)?.Position;
            if (position is not null)
            {
                // N6 gives six decimals with group separators, e.g. 40.7128, -74.006 renders as
                // "40.712800, -74.006000".
                _positionText = position.Latitude.ToString("N6") + ", " + position.Longitude.ToString("N6");
                // The cast truncates toward zero, so 12.9 shows as 12 and -3.7 as -3.
                _altitudeText = $"{(int)position.Altitude} {L("feet")}";
                _accuracyText = $"{(int)position.Accuracy} {L("feet")}";
                // Raw accuracy is scaled by 3.28084 and compared with 1320. For example, 400 gives
                // about 1312 and shows no alert, while 403 gives about 1322 and shows the alert.
                _isAccuracyAlertVisible = position.Accuracy * 3.28084 > 1320.0;

                string dayPhrase;
                // Compares local calendar dates, so a fix taken at 23:59 yesterday shows
                // yesterday's short date and not "Today".
                if (position.TimeStamp.ToLocalTime().Date == DateTime.Today)
                    dayPhrase = L("Today");
                else
                    dayPhrase = position.TimeStamp.ToLocalTime().ToShortDateString();

                _lastUpdatedText = position.TimeStamp.ToLocalTime().ToShortTimeString() + " " + dayPhrase;
                // Flags a stale fix. At 10:00 local time, a fix stamped 09:55 or earlier shows the
                // alert, and one from 09:56 does not.
                _isLastUpdatedAlertVisible = position.TimeStamp.ToLocalTime() <= DateTime.Now.AddMinutes(-5);

                _center = new double[] { position.Latitude, position.Longitude };
                // Title is left unset, so the marker has no title text.
                _markerData = new List<Marker> { new Marker { LatLng = _center } };
            }
            else
            {
                // Only the table is cleared; the map keeps its last center and marker.
                _positionText = "-";
                _altitudeText = "-";
                _accuracyText = "-";
                _isAccuracyAlertVisible = false;
                _lastUpdatedText = "-";
                _isLastUpdatedAlertVisible = false;
            }

            // GeoTrakker
            if (_nativeDataService.IsGeoTrakkerEnabled())
            {
                _isGeoTrakkerVisible = true;
                _geoTrakkerText = _nativeDataService.IsGeoTrakkerEngineRunning() ? L("Tracking") : L("Not Tracking");
            }

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the re-render is
            // marshalled to the renderer's dispatcher instead of calling StateHasChanged directly.
            InvokeAsync(StateHasChanged);

            // Skipped before the first render, while the reference is still null.
            _mapComponent?.Refresh();
        }

        /// <summary>
        /// Opens the host's system settings so the user can grant permission or turn on location
        /// services.
        /// </summary>
        private void HandleFixButton()
        {
            HostAccess.PresentSystemSettings();
        }

        private async void HandleCloseButton()
        {
            // The service is stopped before navigating away; OnInitialized is what started it.
            _positionService.Stop();
            _updateTimer.Stop();
            // After this the field is null, so any later use of _updateTimer would fail.
            _updateTimer = null;

            // Uses browser history only when its length is above 2, so there is an earlier page to
            // return to; otherwise the host dismisses the view.
            if (await _jsRuntime.InvokeAsync<int>("getHistoryLength") > 2)
            {
                await _jsRuntime.InvokeVoidAsync("history.back");
            }
            else
            {
                HostAccess?.Dismiss();
            }
        }

        /// <summary>
        /// Localizes a key through the injected service and passes any format arguments through
        /// unchanged.
        /// </summary>
        private string L(string s, params object[] args) => _localizationService.Localize(s, args);
    }
}
