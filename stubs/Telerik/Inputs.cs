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
        public static object Get(object item, string field) =>
            item == null ? null : field == null ? item : item.GetType().GetProperty(field)?.GetValue(item);
    }

    public class TelerikDropDownList<TItem, TValue> : TelerikInputBase<TValue>
    {
        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public string TextField { get; set; }
        [Parameter] public string ValueField { get; set; }
        [Parameter] public string DefaultText { get; set; }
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

    /// <summary>A signature pad; the value is a PNG data URL the page's script writes back through the hidden input.</summary>
    public class TelerikSignature : TelerikInputBase<string>
    {
        [Parameter] public string BackgroundColor { get; set; }
        [Parameter] public string FillMode { get; set; }
        [Parameter] public string Rounded { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", $"k-signature k-rounded-{Rounded}");
            b.AddAttribute(4, "style", $"width:{Width};height:{Height};background:{BackgroundColor}");
            b.OpenElement(5, "canvas");
            b.AddAttribute(6, "class", "k-signature-canvas");
            b.CloseElement();
            b.OpenElement(7, "input");
            b.AddAttribute(8, "type", "hidden");
            b.AddAttribute(9, "value", Value);
            b.AddAttribute(16, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value?.ToString())));
            b.CloseElement();
            b.OpenElement(17, "button");
            b.AddAttribute(18, "type", "button");
            b.AddAttribute(19, "class", "k-signature-clear");
            b.AddAttribute(20, "onclick", EventCallback.Factory.Create(this, () => SetValueAsync(null)));
            b.AddContent(21, "×");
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
