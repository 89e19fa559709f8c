// Stands in for Telerik UI for Blazor: the shared component base, enums, constants and event arguments.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor
{
    public static class ThemeConstants
    {
        public static class Button
        {
            public static class FillMode { public const string Solid = "solid", Flat = "flat", Outline = "outline", Link = "link", Clear = "clear"; }
            /// <summary>
            /// Only part of Telerik's button theme colors is defined here. The library also has
            /// Tertiary, Info, Success and Inverse, so code that uses those will not compile
            /// against this stub.
            /// </summary>
            public static class ThemeColor { public const string Base = "base", Primary = "primary", Secondary = "secondary", Light = "light", Dark = "dark", Error = "error", Warning = "warning"; }
        }
    }
}

namespace Telerik.Blazor.Components
{
    public enum ButtonType { Submit, Button, Reset }
    public enum WindowState { Default, Minimized, Maximized, Normal = Default }
    public enum LoaderType { Pulsing, InfiniteSpinner, ConvergingSpinner }
    public enum AvatarType { Image, Text, Icon }
    public enum CardActionsLayout { Start, Center, End, Stretch }
    public enum FormButtonsLayout { Start, Center, End, Stretched }
    public enum AdaptiveMode { None, Auto }
    public enum MapLayersType { Tile, Marker, Shape, Bubble }
    public enum StackLayoutOrientation { Horizontal, Vertical }
    public enum StackLayoutHorizontalAlign { Stretch, Left, Center, Right }
    public enum StackLayoutVerticalAlign { Stretch, Top, Center, Bottom }
    public enum TabPosition { Top, Bottom, Left, Right }
    public enum RadioGroupLabelPosition { After, Before }
    public enum AnimationType { None, Fade, ZoomIn, ZoomOut, SlideDown, SlideUp }
    public enum StringFilterOperator { StartsWith, Contains, EndsWith, IsEqualTo }
    public enum NotificationHorizontalPosition { Left, Center, Right }
    public enum NotificationVerticalPosition { Top, Bottom }

    public class NotificationModel
    {
        public string Text { get; set; }
        public string ThemeColor { get; set; }
        public int CloseAfter { get; set; } = 5000;
    }

    public class PanelBarItemRenderEventArgs { public object Item { get; set; } public string Class { get; set; } }
    public class PanelBarExpandEventArgs { public object Item { get; set; } }
    public class PanelBarCollapseEventArgs { public object Item { get; set; } }
    public class DatePickerCloseEventArgs { public bool IsCancelled { get; set; } }
    public class FormUpdateEventArgs { public object Model { get; set; } public string FieldName { get; set; } }

    /// <summary>Common parameters: a CSS class and any extra attributes, which go on the root element.</summary>
    public abstract class TelerikComponentBase : ComponentBase
    {
        [Parameter] public string Class { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> AdditionalAttributes { get; set; }

        protected string Css(string own) => string.IsNullOrEmpty(Class) ? own : own + " " + Class;

        protected string Style()
        {
            var s = (Width != null ? $"width:{Width};" : "") + (Height != null ? $"height:{Height};" : "");
            return s.Length == 0 ? null : s;
        }

        protected void OpenRoot(RenderTreeBuilder b, string element, string css)
        {
            b.OpenElement(0, element);
            b.AddMultipleAttributes(1, AdditionalAttributes);
            b.AddAttribute(2, "class", Css(css));
            b.AddAttribute(3, "style", Style());
        }
    }

    /// <summary>An input bound through Value/ValueChanged/ValueExpression; a change notifies the enclosing form.</summary>
    public abstract class TelerikInputBase<T> : TelerikComponentBase
    {
        [Parameter] public T Value { get; set; }
        [Parameter] public EventCallback<T> ValueChanged { get; set; }
        [Parameter] public Expression<Func<T>> ValueExpression { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public bool ReadOnly { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public EventCallback<object> OnChange { get; set; }
        [CascadingParameter] public EditContext EditContext { get; set; }

        protected async Task SetValueAsync(T value)
        {
            Value = value;
            await ValueChanged.InvokeAsync(value);
            if (EditContext != null && ValueExpression != null)
                EditContext.NotifyFieldChanged(FieldIdentifier.Create(ValueExpression));
            // OnChange fires here every time a value is set, right after ValueChanged. Telerik's
            // inputs raise OnChange only when the user confirms the value, by pressing Enter or by
            // leaving the input.
            await OnChange.InvokeAsync(value);
        }

        protected string InvalidCss()
        {
            if (EditContext == null || ValueExpression == null) return "";
            return EditContext.GetValidationMessages(FieldIdentifier.Create(ValueExpression)).GetEnumerator().MoveNext() ? " k-invalid" : "";
        }

        protected void AddInputAttributes(RenderTreeBuilder b)
        {
            b.AddMultipleAttributes(10, AdditionalAttributes);
            b.AddAttribute(11, "id", Id);
            b.AddAttribute(12, "class", Css("k-input" + InvalidCss()));
            b.AddAttribute(13, "style", Style());
            b.AddAttribute(14, "disabled", !Enabled);
            b.AddAttribute(15, "readonly", ReadOnly);
        }
    }
}

namespace Telerik.Blazor.Components.PanelBar { public static class PanelBarNamespace { } }
namespace Telerik.Blazor.Components.PanelBar.EventArgs { public static class PanelBarEventArgsNamespace { } }
namespace Telerik.Blazor.Components.Editor { public static class EditorNamespace { } }
namespace Telerik.Blazor.Navigation { public static class NavigationNamespace { } }
namespace Telerik.Blazor.Utils { public static class UtilsNamespace { } }
