// Stands in for Telerik UI for Blazor's map: tiles, markers and GeoJSON lines laid out in Web Mercator around the center.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
    public class TelerikMap : TelerikComponentBase
    {
        [Parameter] public double[] Center { get; set; }
        [Parameter] public double? Zoom { get; set; } = 3;
        [Parameter] public double? MinZoom { get; set; }
        [Parameter] public double? MaxZoom { get; set; }
        /// <summary>
        /// Pannable, Zoomable and WrapAround are never read: this stub's map is a static picture of
        /// the Zoom level around Center, with none of the dragging or wheel zoom of Telerik's
        /// interactive map.
        /// </summary>
        [Parameter] public bool? Pannable { get; set; }
        [Parameter] public bool? Zoomable { get; set; }
        [Parameter] public bool? WrapAround { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal readonly List<MapLayer> Layers = new();

        internal int Level => (int)Math.Clamp(Zoom ?? 3, MinZoom ?? 0, MaxZoom ?? 19);

        /// <summary>Pixel position of a point at the current zoom, as (x, y) in world pixels.</summary>
        internal (double x, double y) Project(double lat, double lon)
        {
            var size = 256 * Math.Pow(2, Level);
            var r = lat * Math.PI / 180;
            return ((lon + 180) / 360 * size, (1 - Math.Log(Math.Tan(r) + 1 / Math.Cos(r)) / Math.PI) / 2 * size);
        }

        /// <summary>CSS offsets from the map's middle for a point.</summary>
        internal string Offset(double lat, double lon)
        {
            var c = Project(Center?[0] ?? 0, Center?[1] ?? 0);
            var p = Project(lat, lon);
            return string.Create(CultureInfo.InvariantCulture, $"left:calc(50% + {p.x - c.x:0}px);top:calc(50% + {p.y - c.y:0}px);");
        }

        public void Refresh()
        {
            StateHasChanged();
            foreach (var layer in Layers) layer.Refresh();
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", "k-map");
            b.AddAttribute(4, "style", $"position:relative;overflow:hidden;height:{Height ?? "300px"};{(Width != null ? "width:" + Width : "")}");
            b.OpenComponent<CascadingValue<TelerikMap>>(5);
            b.AddComponentParameter(6, "Value", this);
            b.AddComponentParameter(7, "IsFixed", true);
            b.AddComponentParameter(8, "ChildContent", ChildContent);
            b.CloseComponent();
            b.CloseElement();
        }
    }

    public class MapLayers : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        protected override void BuildRenderTree(RenderTreeBuilder b) => b.AddContent(0, ChildContent);
    }

    /// <summary>Collects the settings below a layer (marker template, shape style).</summary>
    public abstract class MapSettingsBase : ComponentBase
    {
        [CascadingParameter] public MapLayer Layer { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        protected override void OnParametersSet() => Apply(Layer);
        protected abstract void Apply(MapLayer layer);
        protected override void BuildRenderTree(RenderTreeBuilder b) => b.AddContent(0, ChildContent);
    }

    public class MapLayerMarkerSettings : MapSettingsBase
    {
        [Parameter] public string Template { get; set; }
        protected override void Apply(MapLayer layer) { if (layer != null) layer.MarkerTemplate = Template; }
    }

    public class MapLayerShapeSettings : MapSettingsBase { protected override void Apply(MapLayer layer) { } }
    public class MapLayerShapeSettingsStyle : MapSettingsBase { protected override void Apply(MapLayer layer) { } }

    public class MapLayerShapeSettingsStyleFill : MapSettingsBase
    {
        [Parameter] public string Color { get; set; }
        [Parameter] public double? Opacity { get; set; }
        protected override void Apply(MapLayer layer) { if (layer != null) { layer.FillColor = Color; layer.FillOpacity = Opacity; } }
    }

    public class MapLayerShapeSettingsStyleStroke : MapSettingsBase
    {
        [Parameter] public string Color { get; set; }
        [Parameter] public double? Width { get; set; }
        protected override void Apply(MapLayer layer) { if (layer != null) { layer.StrokeColor = Color; layer.StrokeWidth = Width; } }
    }

    public class MapLayer : ComponentBase, IDisposable
    {
        [CascadingParameter] public TelerikMap Map { get; set; }
        [Parameter] public MapLayersType? Type { get; set; }
        [Parameter] public object Data { get; set; }
        [Parameter] public string LocationField { get; set; } = "Location";
        [Parameter] public string TitleField { get; set; } = "Title";
        [Parameter] public string UrlTemplate { get; set; }
        [Parameter] public string[] Subdomains { get; set; }
        [Parameter] public string Attribution { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal string MarkerTemplate, FillColor, StrokeColor;
        internal double? FillOpacity, StrokeWidth;

        protected override void OnInitialized() => Map?.Layers.Add(this);
        internal void Refresh() => StateHasChanged();
        public void Dispose() => Map?.Layers.Remove(this);

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenComponent<CascadingValue<MapLayer>>(0);
            b.AddComponentParameter(1, "Value", this);
            b.AddComponentParameter(2, "IsFixed", true);
            b.AddComponentParameter(3, "ChildContent", ChildContent);
            b.CloseComponent();
            if (Map?.Center == null) return;
            switch (Type)
            {
                case MapLayersType.Tile: RenderTiles(b); break;
                case MapLayersType.Marker: RenderMarkers(b); break;
                case MapLayersType.Shape: RenderShapes(b); break;
            }
        }

        /// <summary>
        /// Only the 3×3 block of tiles around the center tile is drawn, not every tile the viewport
        /// shows as in Telerik, so parts of a map reaching more than 256 pixels from the center can
        /// stay empty.
        /// </summary>
        private void RenderTiles(RenderTreeBuilder b)
        {
            if (string.IsNullOrEmpty(UrlTemplate)) return;
            var z = Map.Level;
            var (cx, cy) = Map.Project(Map.Center[0], Map.Center[1]);
            int tx = (int)(cx / 256), ty = (int)(cy / 256), max = 1 << z;
            for (var dx = -1; dx <= 1; dx++)
            for (var dy = -1; dy <= 1; dy++)
            {
                int x = ((tx + dx) % max + max) % max, y = ty + dy;
                if (y < 0 || y >= max) continue;
                var sub = Subdomains is { Length: > 0 } ? Subdomains[(x + y) % Subdomains.Length] : "";
                var url = UrlTemplate.Replace("#= subdomain #", sub).Replace("#= zoom #", z.ToString(CultureInfo.InvariantCulture))
                    .Replace("#= x #", x.ToString(CultureInfo.InvariantCulture)).Replace("#= y #", y.ToString(CultureInfo.InvariantCulture))
                    .Replace("https://.", "https://");
                b.OpenElement(10, "img");
                b.AddAttribute(11, "class", "k-map-tile");
                b.AddAttribute(12, "src", url);
                b.AddAttribute(13, "alt", "");
                b.AddAttribute(14, "style", string.Create(CultureInfo.InvariantCulture,
                    $"position:absolute;width:256px;height:256px;left:calc(50% + {(tx + dx) * 256 - cx:0}px);top:calc(50% + {(ty + dy) * 256 - cy:0}px);"));
                b.CloseElement();
            }
            if (Attribution != null)
            {
                b.OpenElement(15, "div");
                b.AddAttribute(16, "class", "k-map-attribution");
                b.AddMarkupContent(17, Attribution);
                b.CloseElement();
            }
        }

        private void RenderMarkers(RenderTreeBuilder b)
        {
            foreach (var item in Data as IEnumerable ?? Array.Empty<object>())
            {
                if (Fields.Get(item, LocationField) is not double[] { Length: >= 2 } at) continue;
                b.OpenElement(20, "div");
                b.AddAttribute(21, "class", "k-marker");
                b.AddAttribute(22, "title", Fields.Get(item, TitleField)?.ToString());
                b.AddAttribute(23, "style", "position:absolute;transform:translate(-50%,-100%);" + Map.Offset(at[0], at[1]));
                // The template goes in as raw markup with no placeholders filled in, while Telerik
                // evaluates its marker template against each data item.
                b.AddMarkupContent(24, MarkerTemplate ?? "<span class='k-marker-pin'>&#x25BC;</span>");
                b.CloseElement();
            }
        }

        private void RenderShapes(RenderTreeBuilder b)
        {
            if (Data is not string json || json.Length == 0) return;
            var (cx, cy) = Map.Project(Map.Center[0], Map.Center[1]);
            b.OpenElement(30, "svg");
            b.AddAttribute(31, "class", "k-map-shapes");
            b.AddAttribute(32, "style", "position:absolute;left:50%;top:50%;overflow:visible;width:1px;height:1px;");
            using var doc = JsonDocument.Parse(json);
            foreach (var feature in doc.RootElement.GetProperty("features").EnumerateArray())
            {
                var geometry = feature.GetProperty("geometry");
                var lines = geometry.GetProperty("type").GetString() == "LineString"
                    ? new[] { geometry.GetProperty("coordinates") }
                    : geometry.GetProperty("coordinates").EnumerateArray().ToArray();
                foreach (var line in lines)
                {
                    var points = string.Join(" ", line.EnumerateArray().Select(p =>
                    {
                        var (x, y) = Map.Project(p[1].GetDouble(), p[0].GetDouble());
                        return string.Create(CultureInfo.InvariantCulture, $"{x - cx:0.#},{y - cy:0.#}");
                    }));
                    // Every line is drawn as an unfilled polyline, so polygon rings show only as
                    // outlines and FillColor serves only as a fallback stroke color; Telerik fills
                    // shapes with the fill settings.
                    b.OpenElement(33, "polyline");
                    b.AddAttribute(34, "points", points);
                    b.AddAttribute(35, "fill", "none");
                    b.AddAttribute(36, "stroke", StrokeColor ?? FillColor ?? "#0000ff");
                    b.AddAttribute(37, "stroke-width", (StrokeWidth ?? 2).ToString(CultureInfo.InvariantCulture));
                    b.AddAttribute(38, "stroke-opacity", (FillOpacity ?? 1).ToString(CultureInfo.InvariantCulture));
                    b.CloseElement();
                }
            }
            b.CloseElement();
        }
    }
}
