// Stands in for Telerik UI for Blazor's input components: plain HTML inputs that bind two ways.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
    public class TelerikTextBox : TelerikInputBase<string>
    {
        [Parameter] public int? MaxLength { get; set; }
        [Parameter] public string Placeholder { get; set; }
        /// <summary>
        /// FillMode is accepted but never rendered. The library turns it into styling classes on
        /// the textbox.
        /// </summary>
        [Parameter] public string FillMode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "input");
            AddInputAttributes(b);
            b.AddAttribute(1, "type", "text");
            b.AddAttribute(2, "maxlength", MaxLength);
            b.AddAttribute(3, "placeholder", Placeholder);
            b.AddAttribute(4, "value", Value);
            b.AddAttribute(5, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value?.ToString())));
            b.CloseElement();
        }
    }

    public class TelerikTextArea : TelerikInputBase<string>
    {
        [Parameter] public int? MaxLength { get; set; }
        [Parameter] public string Placeholder { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "textarea");
            AddInputAttributes(b);
            b.AddAttribute(1, "maxlength", MaxLength);
            b.AddAttribute(2, "placeholder", Placeholder);
            b.AddAttribute(3, "value", Value);
            b.AddAttribute(4, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value?.ToString())));
            b.CloseElement();
        }
    }

    /// <summary>A number input for decimal, double, float and int values, nullable or not, kept within Min and Max.</summary>
    public class TelerikNumericTextBox<T> : TelerikInputBase<T>
    {
        [Parameter] public T Min { get; set; }
        [Parameter] public T Max { get; set; }
        [Parameter] public T Step { get; set; }
        [Parameter] public int? Decimals { get; set; }
        /// <summary>
        /// Format and Size are not applied. The value appears as invariant-culture text in a native
        /// number input, while the library shows it through Format in the current culture.
        /// </summary>
        [Parameter] public string Format { get; set; }
        [Parameter] public string Size { get; set; }
        [Parameter] public string InputMode { get; set; }
        [Parameter] public RenderFragment NumericTextBoxPrefixTemplate { get; set; }

        private static Type Core => Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

        private static string Text(T v) => v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);

        private T Parse(string s)
        {
            if (string.IsNullOrWhiteSpace(s) || !decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out var d))
                return default;
            if (Decimals != null) d = Math.Round(d, Decimals.Value);
            if (Min != null && d < Convert.ToDecimal(Min)) d = Convert.ToDecimal(Min);
            if (Max != null && d > Convert.ToDecimal(Max)) d = Convert.ToDecimal(Max);
            return (T)Convert.ChangeType(d, Core, CultureInfo.InvariantCulture);
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "span");
            b.AddAttribute(1, "class", "k-numerictextbox");
            if (NumericTextBoxPrefixTemplate != null)
            {
                b.OpenElement(2, "span");
                b.AddAttribute(3, "class", "k-input-prefix");
                b.AddContent(4, NumericTextBoxPrefixTemplate);
                b.CloseElement();
            }
            b.OpenElement(5, "input");
            AddInputAttributes(b);
            b.AddAttribute(6, "type", "number");
            b.AddAttribute(7, "inputmode", InputMode);
            b.AddAttribute(8, "min", Text(Min));
            b.AddAttribute(9, "max", Text(Max));
            b.AddAttribute(16, "step", Text(Step));
            b.AddAttribute(17, "value", Text(Value));
            // The value is set on the input's change event, which comes when the edit is
            // committed, not on each keystroke as the library's ValueChanged does. Empty or
            // unreadable text gives default(T).
            b.AddAttribute(18, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(Parse(e.Value?.ToString()))));
            b.CloseElement();
            b.CloseElement();
        }
    }

    public class TelerikCheckBox<T> : TelerikInputBase<T>
    {
        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "input");
            AddInputAttributes(b);
            b.AddAttribute(1, "type", "checkbox");
            b.AddAttribute(2, "checked", Value is true);
            b.AddAttribute(3, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync((T)(object)(e.Value is bool v ? v : bool.TryParse(e.Value?.ToString(), out var p) && p))));
            b.CloseElement();
        }
    }

    public class TelerikSwitch<T> : TelerikInputBase<T>
    {
        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "label");
            b.AddAttribute(1, "class", "k-switch" + (Value is true ? " k-switch-on" : " k-switch-off"));
            b.OpenElement(2, "input");
            AddInputAttributes(b);
            b.AddAttribute(3, "type", "checkbox");
            b.AddAttribute(4, "role", "switch");
            b.AddAttribute(5, "checked", Value is true);
            b.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync((T)(object)(e.Value is bool v ? v : bool.TryParse(e.Value?.ToString(), out var p) && p))));
            b.CloseElement();
            b.CloseElement();
        }
    }

    /// <summary>Date and time inputs; the HTML input type follows which part the picker edits.</summary>
    public abstract class DateInputBase<T> : TelerikInputBase<T>
    {
        [Parameter] public T Min { get; set; }
        [Parameter] public T Max { get; set; }
        [Parameter] public string Format { get; set; }
        /// <summary>
        /// AdaptiveMode has no effect, and Format is shown only in the title tooltip of the native
        /// input, not in the field itself, unlike the library, which displays the value in that
        /// format.
        /// </summary>
        [Parameter] public AdaptiveMode AdaptiveMode { get; set; }
        [Parameter] public List<DateTime> DisabledDates { get; set; }
        [Parameter] public EventCallback<DatePickerCloseEventArgs> OnClose { get; set; }

        protected abstract string InputType { get; }
        protected abstract string WireFormat { get; }

        private string Text(T v) => v is DateTime d ? d.ToString(WireFormat, CultureInfo.InvariantCulture) : null;

        private async System.Threading.Tasks.Task Change(string s)
        {
            DateTime? value = null;
            if (!string.IsNullOrEmpty(s))
            {
                if (InputType == "time")
                    value = (Value is DateTime old ? old.Date : DateTime.Today) + TimeSpan.Parse(s, CultureInfo.InvariantCulture);
                else if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
                    value = parsed;
            }
            if (value is DateTime v)
            {
                if (Min is DateTime min && v < min) v = min;
                if (Max is DateTime max && v > max) v = max;
                if (DisabledDates != null && DisabledDates.Any(x => x.Date == v.Date)) return;
                value = v;
            }
            if (value == null && Nullable.GetUnderlyingType(typeof(T)) == null) return;
            await SetValueAsync(value == null ? default : (T)(object)value.Value);
            // OnClose fires after each accepted change, with default event args. The library fires
            // it when its popup closes, and there it can cancel the close.
            await OnClose.InvokeAsync(new DatePickerCloseEventArgs());
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "input");
            AddInputAttributes(b);
            b.AddAttribute(1, "type", InputType);
            b.AddAttribute(2, "min", Text(Min));
            b.AddAttribute(3, "max", Text(Max));
            b.AddAttribute(4, "value", Text(Value));
            b.AddAttribute(5, "title", Value is DateTime d && Format != null ? d.ToString(Format, CultureInfo.CurrentCulture) : null);
            b.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Change(e.Value?.ToString())));
            b.CloseElement();
        }
    }

    public class TelerikDatePicker<T> : DateInputBase<T>
    {
        protected override string InputType => "date";
        protected override string WireFormat => "yyyy-MM-dd";
    }

    public class TelerikDateTimePicker<T> : DateInputBase<T>
    {
        protected override string InputType => "datetime-local";
        protected override string WireFormat => "yyyy-MM-ddTHH:mm";
    }

    public class TelerikTimePicker<T> : DateInputBase<T>
    {
        protected override string InputType => "time";
        protected override string WireFormat => "HH:mm";
    }

    /// <summary>Reads the text and value of a data item through the named fields.</summary>
    internal static class Fields
    {
        /// <summary>
        /// When TextField or ValueField is null, the whole item serves as its text and value. The
        /// library instead reads properties named Text and Value from model items when those fields
        /// are not set.
        /// </summary>
        public static object Get(object item, string field) =>
            item == null ? null : field == null ? item : item.GetType().GetProperty(field)?.GetValue(item);
    }

    public class TelerikDropDownList<TItem, TValue> : TelerikInputBase<TValue>
    {
        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public string TextField { get; set; }
        [Parameter] public string ValueField { get; set; }
        [Parameter] public string DefaultText { get; set; }
        /// <summary>
        /// Filterable and FilterOperator are ignored, so a plain select is shown with no filter
        /// input. The library adds a filter box when Filterable is true.
        /// </summary>
        [Parameter] public bool Filterable { get; set; }
        [Parameter] public StringFilterOperator FilterOperator { get; set; }

        private List<TItem> Items => Data?.ToList() ?? new List<TItem>();

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            b.OpenElement(0, "select");
            AddInputAttributes(b);
            b.AddAttribute(1, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
            {
                var index = int.TryParse(e.Value?.ToString(), out var i) ? i : -1;
                var items = Items;
                return SetValueAsync(index >= 0 && index < items.Count ? (TValue)Fields.Get(items[index], ValueField) : default);
            }));
            if (DefaultText != null)
            {
                b.OpenElement(2, "option");
                b.AddAttribute(3, "value", "-1");
                b.AddContent(4, DefaultText);
                b.CloseElement();
            }
            var list = Items;
            for (var i = 0; i < list.Count; i++)
            {
                b.OpenElement(5, "option");
                b.AddAttribute(6, "value", i.ToString(CultureInfo.InvariantCulture));
                b.AddAttribute(7, "selected", Equals(Fields.Get(list[i], ValueField), Value));
                b.AddContent(8, Fields.Get(list[i], TextField)?.ToString());
                b.CloseElement();
            }
            b.CloseElement();
        }
    }

    public class TelerikRadioGroup<TItem, TValue> : TelerikInputBase<TValue>
    {
        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public string TextField { get; set; }
        [Parameter] public string ValueField { get; set; }
        [Parameter] public RadioGroupLabelPosition LabelPosition { get; set; }
        private readonly string _name = "radio" + Guid.NewGuid().ToString("N");

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "ul", "k-radio-list");
            foreach (var item in Data ?? Enumerable.Empty<TItem>())
            {
                var value = (TValue)Fields.Get(item, ValueField);
                b.OpenElement(4, "li");
                b.OpenElement(5, "label");
                if (LabelPosition == RadioGroupLabelPosition.Before) b.AddContent(6, Fields.Get(item, TextField)?.ToString());
                b.OpenElement(7, "input");
                b.AddAttribute(8, "type", "radio");
                b.AddAttribute(9, "name", _name);
                b.AddAttribute(16, "disabled", !Enabled);
                b.AddAttribute(17, "checked", Equals(value, Value));
                b.AddAttribute(18, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => SetValueAsync(value)));
                b.CloseElement();
                if (LabelPosition == RadioGroupLabelPosition.After) b.AddContent(19, Fields.Get(item, TextField)?.ToString());
                b.CloseElement();
                b.CloseElement();
            }
            b.CloseElement();
        }
    }

    /// <summary>
    /// A signature pad: strokes drawn with the pointer show as lines, and after each stroke the
    /// value becomes the drawing as a PNG data URL (black on transparent); Clear empties it.
    /// </summary>
    public class TelerikSignature : TelerikInputBase<string>
    {
        [Parameter] public string BackgroundColor { get; set; }
        [Parameter] public string FillMode { get; set; }
        [Parameter] public string Rounded { get; set; }

        private readonly List<List<(double X, double Y)>> _strokes = new();
        private List<(double X, double Y)> _stroke;

        private static int Pixels(string size, int fallback) =>
            int.TryParse(size?.Replace("px", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : fallback;

        private void Down(Microsoft.AspNetCore.Components.Web.PointerEventArgs e)
        {
            _stroke = new List<(double, double)> { (e.OffsetX, e.OffsetY) };
            _strokes.Add(_stroke);
        }

        private void Move(Microsoft.AspNetCore.Components.Web.PointerEventArgs e) => _stroke?.Add((e.OffsetX, e.OffsetY));

        private System.Threading.Tasks.Task Up()
        {
            if (_stroke == null) return System.Threading.Tasks.Task.CompletedTask;
            _stroke = null;
            return SetValueAsync("data:image/png;base64," + Convert.ToBase64String(Png(Pixels(Width, 350), Pixels(Height, 200))));
        }

        private System.Threading.Tasks.Task Clear()
        {
            _strokes.Clear();
            return SetValueAsync(null);
        }

        /// <summary>The strokes drawn 3 pixels wide into an RGBA image, PNG-encoded.</summary>
        private byte[] Png(int width, int height)
        {
            var alpha = new byte[width * height];
            void Dot(double x, double y)
            {
                for (var dx = -1; dx <= 1; dx++)
                for (var dy = -1; dy <= 1; dy++)
                {
                    int px = (int)x + dx, py = (int)y + dy;
                    if (px >= 0 && py >= 0 && px < width && py < height) alpha[py * width + px] = 255;
                }
            }
            foreach (var stroke in _strokes)
                for (var i = 0; i < stroke.Count; i++)
                {
                    var (x0, y0) = stroke[Math.Max(0, i - 1)];
                    var (x1, y1) = stroke[i];
                    var steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(x1 - x0), Math.Abs(y1 - y0))));
                    for (var s = 0; s <= steps; s++) Dot(x0 + (x1 - x0) * s / steps, y0 + (y1 - y0) * s / steps);
                }
            var raw = new System.IO.MemoryStream();
            for (var y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (var x = 0; x < width; x++) { raw.WriteByte(0); raw.WriteByte(0); raw.WriteByte(0); raw.WriteByte(alpha[y * width + x]); }
            }
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            void Chunk(string type, byte[] data)
            {
                var t = System.Text.Encoding.ASCII.GetBytes(type);
                png.Write(BigEndian((uint)data.Length));
                png.Write(t);
                png.Write(data);
                png.Write(BigEndian(Crc32(t.Concat(data))));
            }
            var header = new List<byte>(BigEndian((uint)width));
            header.AddRange(BigEndian((uint)height));
            header.AddRange(new byte[] { 8, 6, 0, 0, 0 });
            Chunk("IHDR", header.ToArray());
            var compressed = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(compressed, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(z);
            Chunk("IDAT", compressed.ToArray());
            Chunk("IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static uint Crc32(IEnumerable<byte> bytes)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var x in bytes)
            {
                crc ^= x;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        private static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", $"k-signature k-rounded-{Rounded}");
            b.AddAttribute(4, "style", $"width:{Width};height:{Height};background:{BackgroundColor}");
            b.OpenElement(5, "svg");
            b.AddAttribute(6, "class", "k-signature-canvas");
            b.AddAttribute(7, "style", "touch-action:none");
            b.AddAttribute(8, "onpointerdown", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, Down));
            b.AddAttribute(9, "onpointermove", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, Move));
            b.AddAttribute(16, "onpointerup", EventCallback.Factory.Create(this, Up));
            b.AddAttribute(17, "onpointerleave", EventCallback.Factory.Create(this, Up));
            foreach (var stroke in _strokes)
            {
                b.OpenElement(18, "polyline");
                b.AddAttribute(19, "points", string.Join(" ", stroke.Select(p => string.Create(CultureInfo.InvariantCulture, $"{p.X:0.#},{p.Y:0.#}"))));
                b.AddAttribute(20, "fill", "none");
                b.AddAttribute(21, "stroke", "black");
                b.AddAttribute(22, "stroke-width", "3");
                b.CloseElement();
            }
            b.CloseElement();
            b.OpenElement(23, "button");
            b.AddAttribute(24, "type", "button");
            b.AddAttribute(25, "class", "k-button k-signature-clear");
            b.AddAttribute(26, "onclick", EventCallback.Factory.Create(this, Clear));
            b.AddContent(27, "×");
            b.CloseElement();
            b.CloseElement();
        }
    }

    public class TelerikFloatingLabel : TelerikComponentBase
    {
        [Parameter] public string Text { get; set; }
        [Parameter] public string For { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "span", "k-floating-label-container");
            b.AddContent(4, ChildContent);
            b.OpenElement(5, "label");
            b.AddAttribute(6, "class", "k-floating-label");
            b.AddAttribute(7, "for", For);
            b.AddContent(8, Text);
            b.CloseElement();
            b.CloseElement();
        }
    }
}
