// Stands in for Telerik UI for Blazor's SVG icons (Telerik.SvgIcons) and the TelerikSvgIcon component.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace Telerik.SvgIcons
{
    public interface ISvgIcon
    {
        string Name { get; }
        string Content { get; }
        string ViewBox { get; }
    }

    /// <summary>An icon drawn on a 24x24 grid; ToString gives its name, which the button also accepts.</summary>
    public class SvgIcon : ISvgIcon
    {
        private static readonly Dictionary<string, SvgIcon> ByName = new();

        public string Name { get; }
        public string Content { get; }
        public string ViewBox => "0 0 24 24";

        private SvgIcon(string name, string path)
        {
            Name = name;
            Content = $"<path d=\"{path}\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\"/>";
            ByName[name] = this;
        }

        public override string ToString() => Name;

        /// <summary>The icon of a name, or null.</summary>
        public static ISvgIcon Find(string name) => name != null && ByName.TryGetValue(name, out var icon) ? icon : null;

        /// <summary>
        /// Every icon here is a simple stroked outline of its own on a 24-unit grid, not the
        /// library's drawing of that name. Some names share one path: exclamation-circle and
        /// warning-circle look the same, as do check-circle and check-outline.
        /// </summary>
        private const string Circle = "M12 3a9 9 0 1 0 0 18a9 9 0 1 0 0-18";
        public static readonly SvgIcon X = new("x", "M5 5L19 19M19 5L5 19");
        public static readonly SvgIcon ChevronRight = new("chevron-right", "M9 5l7 7-7 7");
        public static readonly SvgIcon ChevronLeft = new("chevron-left", "M15 5l-7 7 7 7");
        public static readonly SvgIcon ChevronUp = new("chevron-up", "M5 15l7-7 7 7");
        public static readonly SvgIcon ChevronDown = new("chevron-down", "M5 9l7 7 7-7");
        public static readonly SvgIcon ExclamationCircle = new("exclamation-circle", Circle + "M12 7v6M12 16v2");
        public static readonly SvgIcon WarningCircle = new("warning-circle", Circle + "M12 7v6M12 16v2");
        public static readonly SvgIcon InfoCircle = new("info-circle", Circle + "M12 11v6M12 7v2");
        public static readonly SvgIcon CheckCircle = new("check-circle", Circle + "M7 12l3 3 7-7");
        public static readonly SvgIcon CheckOutline = new("check-outline", Circle + "M7 12l3 3 7-7");
        public static readonly SvgIcon CheckboxChecked = new("checkbox-checked", "M4 4h16v16H4zM7 12l3 3 7-7");
        public static readonly SvgIcon ArrowRotateCcw = new("arrow-rotate-ccw", "M4 4v6h6M5 10a8 8 0 1 1 2 7");
        public static readonly SvgIcon TellAFriend = new("tell-a-friend", "M8 8a3 3 0 1 0 0.1 0M3 20c0-4 10-4 10 0M15 9h6M18 6v6");
        public static readonly SvgIcon Stop = new("stop", "M6 6h12v12H6z");
        public static readonly SvgIcon Play = new("play", "M7 4l12 8-12 8z");
        public static readonly SvgIcon Paperclip = new("paperclip", "M16 7l-7 7a2 2 0 0 0 3 3l7-7a4 4 0 0 0-6-6l-7 7");
        public static readonly SvgIcon Copy = new("copy", "M8 8h12v12H8zM4 16V4h12");
        public static readonly SvgIcon VolumeUp = new("volume-up", "M3 9h4l5-4v14l-5-4H3zM16 8a5 5 0 0 1 0 8");
        public static readonly SvgIcon User = new("user", "M12 4a4 4 0 1 0 0.1 0M4 21c0-6 16-6 16 0");
        public static readonly SvgIcon Image = new("image", "M3 5h18v14H3zM3 16l5-5 5 5 3-3 5 5");
        public static readonly SvgIcon Envelop = new("envelop", "M3 6h18v12H3zM3 6l9 7 9-7");
        public static readonly SvgIcon Cloud = new("cloud", "M7 18a4 4 0 0 1 0-8a6 6 0 0 1 11 2a3 3 0 0 1 0 6z");
        public static readonly SvgIcon Camera = new("camera", "M3 7h4l2-3h6l2 3h4v12H3zM12 10a3 3 0 1 0 0.1 0");
    }
}

namespace Telerik.Blazor.Components
{
    using Telerik.SvgIcons;

    /// <summary>Draws an icon (ISvgIcon or icon name) or, without one, its child markup inside an svg.</summary>
    public class TelerikSvgIcon : TelerikComponentBase
    {
        [Parameter] public object Icon { get; set; }
        [Parameter] public string Size { get; set; } = "md";
        [Parameter] public string ThemeColor { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal static void Render(RenderTreeBuilder b, object icon, string size, string themeColor, string cssClass)
        {
            var svg = icon as ISvgIcon ?? SvgIcon.Find(icon?.ToString());
            b.OpenElement(100, "span");
            b.AddAttribute(101, "class", $"k-svg-icon k-icon-{size ?? "md"}" + (themeColor != null ? $" k-color-{themeColor}" : "") + (cssClass != null ? " " + cssClass : ""));
            if (svg != null)
            {
                b.AddAttribute(102, "data-icon", svg.Name);
                b.OpenElement(103, "svg");
                b.AddAttribute(104, "viewBox", svg.ViewBox);
                b.AddMarkupContent(105, svg.Content);
                b.CloseElement();
            }
            b.CloseElement();
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (Icon != null)
            {
                Render(b, Icon, Size, ThemeColor, Class);
                return;
            }
            OpenRoot(b, "span", $"k-svg-icon k-icon-{Size}" + (ThemeColor != null ? $" k-color-{ThemeColor}" : ""));
            b.OpenElement(4, "svg");
            b.AddAttribute(5, "viewBox", "0 0 24 24");
            b.AddContent(6, ChildContent);
            b.CloseElement();
            b.CloseElement();
        }
    }

    public class TelerikButton : TelerikComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs> OnClick { get; set; }
        [Parameter] public object Icon { get; set; }
        [Parameter] public string FillMode { get; set; } = "solid";
        [Parameter] public string ThemeColor { get; set; } = "base";
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public ButtonType ButtonType { get; set; } = ButtonType.Submit;
        [Parameter] public string Title { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (!Visible) return;
            OpenRoot(b, "button", $"k-button k-button-{FillMode} k-button-{FillMode}-{ThemeColor}" + (Enabled ? "" : " k-disabled"));
            b.AddAttribute(4, "type", ButtonType.ToString().ToLowerInvariant());
            b.AddAttribute(5, "disabled", !Enabled);
            b.AddAttribute(6, "title", Title);
            if (OnClick.HasDelegate) b.AddAttribute(7, "onclick", OnClick);
            if (Icon != null) TelerikSvgIcon.Render(b, Icon, "md", null, "k-button-icon");
            b.OpenElement(8, "span");
            b.AddAttribute(9, "class", "k-button-text");
            b.AddContent(10, ChildContent);
            b.CloseElement();
            b.CloseElement();
        }
    }
}
