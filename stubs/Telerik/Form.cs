// Stands in for Telerik UI for Blazor's form and validation message: an EditForm-like form that validates on submit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
    /// <summary>
    /// Cascades an EditContext (given, or made for Model) to its items; a submit validates it and calls
    /// OnValidSubmit only when valid; each field change calls OnUpdate.
    /// </summary>
    public class TelerikForm : TelerikComponentBase, IDisposable
    {
        [Parameter] public object Model { get; set; }
        [Parameter] public EditContext EditContext { get; set; }
        [Parameter] public EventCallback<EditContext> OnValidSubmit { get; set; }
        [Parameter] public EventCallback<EditContext> OnInvalidSubmit { get; set; }
        [Parameter] public EventCallback<EditContext> OnSubmit { get; set; }
        [Parameter] public EventCallback<FormUpdateEventArgs> OnUpdate { get; set; }
        [Parameter] public FormButtonsLayout? ButtonsLayout { get; set; }
        [Parameter] public string AutoComplete { get; set; }
        [Parameter] public RenderFragment FormItems { get; set; }
        [Parameter] public RenderFragment FormButtons { get; set; }
        [Parameter] public RenderFragment FormValidation { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        private EditContext _context;

        public EditContext Context => _context;

        protected override void OnParametersSet()
        {
            var context = EditContext ?? (_context?.Model == Model ? _context : new EditContext(Model));
            if (context == _context) return;
            if (_context != null) _context.OnFieldChanged -= FieldChanged;
            _context = context;
            _context.OnFieldChanged += FieldChanged;
        }

        private void FieldChanged(object sender, FieldChangedEventArgs e) =>
            _ = InvokeAsync(() => OnUpdate.InvokeAsync(new FormUpdateEventArgs { Model = _context.Model, FieldName = e.FieldIdentifier.FieldName }));

        /// <summary>Validates the form's EditContext.</summary>
        public bool IsValid() => _context.Validate();

        /// <summary>What a submit does: validate, then the valid or invalid callback.</summary>
        public async Task SubmitAsync()
        {
            await OnSubmit.InvokeAsync(_context);
            if (_context.Validate()) await OnValidSubmit.InvokeAsync(_context);
            else await OnInvalidSubmit.InvokeAsync(_context);
        }

        public void Refresh() => StateHasChanged();

        public void Dispose()
        {
            if (_context != null) _context.OnFieldChanged -= FieldChanged;
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "form", "k-form");
            b.AddAttribute(4, "autocomplete", AutoComplete == "false" ? "off" : AutoComplete);
            b.AddAttribute(5, "onsubmit", EventCallback.Factory.Create(this, SubmitAsync));
            b.OpenComponent<CascadingValue<EditContext>>(6);
            b.AddComponentParameter(7, "Value", _context);
            b.AddComponentParameter(8, "IsFixed", false);
            b.AddComponentParameter(9, "ChildContent", (RenderFragment)(c =>
            {
                c.AddContent(10, FormValidation);
                c.OpenElement(11, "div");
                c.AddAttribute(12, "class", "k-form-layout");
                c.AddContent(13, FormItems);
                c.AddContent(14, ChildContent);
                c.CloseElement();
                c.OpenElement(15, "div");
                c.AddAttribute(16, "class", "k-form-buttons k-buttons-" + (ButtonsLayout ?? FormButtonsLayout.Start).ToString().ToLowerInvariant());
                if (FormButtons != null) c.AddContent(17, FormButtons);
                else
                {
                    c.OpenElement(18, "button");
                    c.AddAttribute(19, "type", "submit");
                    c.AddAttribute(20, "class", "k-button k-button-solid k-button-solid-primary");
                    c.AddContent(21, "Submit");
                    c.CloseElement();
                }
                c.CloseElement();
            }));
            b.CloseComponent();
            b.CloseElement();
        }
    }

    public class FormItem : TelerikComponentBase
    {
        [Parameter] public RenderFragment Template { get; set; }
        /// <summary>
        /// Field is only stored and the item draws nothing but its label and Template. The library
        /// renders an editor that fits the type of the field when no Template is given, and it also
        /// generates items for the model's properties when FormItems is left out.
        /// </summary>
        [Parameter] public string Field { get; set; }
        [Parameter] public string LabelText { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            OpenRoot(b, "div", "k-form-field");
            if (LabelText != null)
            {
                b.OpenElement(4, "label");
                b.AddAttribute(5, "class", "k-label k-form-label");
                b.AddContent(6, LabelText);
                b.CloseElement();
            }
            b.AddContent(7, Template);
            b.CloseElement();
        }
    }

    /// <summary>The validation messages of one field; ChildContent, when given, lays them out.</summary>
    public class TelerikValidationMessage<TValue> : ComponentBase, IDisposable
    {
        [CascadingParameter] public EditContext EditContext { get; set; }
        [Parameter] public Expression<Func<TValue>> For { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment<IEnumerable<string>> ChildContent { get; set; }

        private EditContext _subscribed;

        protected override void OnParametersSet()
        {
            if (_subscribed == EditContext) return;
            if (_subscribed != null) _subscribed.OnValidationStateChanged -= Changed;
            _subscribed = EditContext;
            if (_subscribed != null) _subscribed.OnValidationStateChanged += Changed;
        }

        private void Changed(object sender, ValidationStateChangedEventArgs e) => InvokeAsync(StateHasChanged);

        public void Dispose()
        {
            if (_subscribed != null) _subscribed.OnValidationStateChanged -= Changed;
        }

        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (EditContext == null || For == null) return;
            var messages = EditContext.GetValidationMessages(FieldIdentifier.Create(For)).ToList();
            if (ChildContent != null)
            {
                b.AddContent(0, ChildContent, messages);
                return;
            }
            foreach (var message in messages)
            {
                b.OpenElement(1, "div");
                b.AddAttribute(2, "class", "k-form-error k-invalid-msg " + Class);
                b.AddContent(3, message);
                b.CloseElement();
            }
        }
    }
}
