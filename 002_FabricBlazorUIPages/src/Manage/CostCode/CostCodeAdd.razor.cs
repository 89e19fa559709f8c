/*
 * Renders a form for entering a new cost code, validates it with data annotations, and on a valid
 * submit builds a CostCodeDetail, sends it to the remote data provider and goes back in browser
 * history. The render tree is built by hand: BuildRenderTree places the navigation bar and the
 * Telerik form, and the form pulls its fields and buttons from RenderFormItems and
 * RenderFormButtons. Each text field reads and writes one property of the private AddCostCodeForm
 * instance, which is also the form model the validator checks. Cancel, the navigation bar's close
 * and a completed submit all leave through NavigateBack.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.CostCode;
using Fabric.Services.LoaderService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Manage.CostCode
{
    [Route("/manage/costcode-details/add")]
    public class CostCodeAdd : ComponentBase
    {
        /// <summary>
        /// Single model instance for the page's lifetime; the form, the validator and the field
        /// bindings all point at this object, so FormToCostCodeDetail reads whatever the user
        /// typed.
        /// </summary>
        private readonly AddCostCodeForm _addCostCodeForm = new AddCostCodeForm();

        private TelerikForm locationFormRef { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<NavigationBar>(0);
            builder.AddAttribute(1, "Title", L("Add Cost Code"));
            builder.AddAttribute(2, "OnClose", EventCallback.Factory.Create(this, (Func<Task>)NavigateBack));
            builder.AddAttribute(3, "Mode", NavigationBar.Modes.Back);
            builder.CloseComponent();

            builder.OpenComponent<TelerikForm>(4);
            builder.AddAttribute(5, "Model", _addCostCodeForm);
            builder.AddAttribute(6, "ButtonsLayout", (FormButtonsLayout?)FormButtonsLayout.Center);
            builder.AddAttribute(7, "AutoComplete", "false");
            // Telerik invokes this only when validation passes, so Create is never called while
            // Name is empty.
            builder.AddAttribute(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, (Func<Task>)OnValidSubmit));
            // DataAnnotationsValidator is what makes the [Required] attribute on
            // AddCostCodeForm.Name take effect; without it any input would reach OnValidSubmit.
            builder.AddAttribute(9, "FormValidation", (RenderFragment)(validation =>
            {
                validation.OpenComponent<DataAnnotationsValidator>(0);
                validation.CloseComponent();
            }));
            builder.AddAttribute(10, "FormItems", (RenderFragment)RenderFormItems);
            builder.AddAttribute(11, "FormButtons", (RenderFragment)RenderFormButtons);
            // Stores the rendered TelerikForm instance each time it is (re)created.
            builder.AddComponentReferenceCapture(12, form => locationFormRef = (TelerikForm)form);
            builder.CloseComponent();
        }

        private void RenderFormItems(RenderTreeBuilder builder)
        {
            // Only Name is marked required, so only it gets the asterisk and a validation message;
            // its label "Name" maps to CostCodeDetail.Description and "Id" to Number.
            RenderTextItem<TelerikTextBox>(builder, 0, "Name", "data-test-name", 150,
                () => _addCostCodeForm.Name, value => _addCostCodeForm.Name = value, () => _addCostCodeForm.Name, true);
            RenderTextItem<TelerikTextBox>(builder, 1, "Id", "data-test-id", 150,
                () => _addCostCodeForm.Number, value => _addCostCodeForm.Number = value, () => _addCostCodeForm.Number);
            RenderTextItem<TelerikTextBox>(builder, 2, "Spanish", "data-test-spanish", 150,
                () => _addCostCodeForm.SpanishName, value => _addCostCodeForm.SpanishName = value, () => _addCostCodeForm.SpanishName);
            RenderTextItem<TelerikTextBox>(builder, 3, "French", "data-test-french", 150,
                () => _addCostCodeForm.FrenchName, value => _addCostCodeForm.FrenchName = value, () => _addCostCodeForm.FrenchName);
            // Comments uses a multi-line text area with a larger length limit (4000) than the 150
            // of the single-line fields.
            RenderTextItem<TelerikTextArea>(builder, 4, "Comments", "data-test-comments", 4000,
                () => _addCostCodeForm.Comments, value => _addCostCodeForm.Comments = value, () => _addCostCodeForm.Comments);

            builder.OpenComponent<FormItem>(5);
            builder.AddAttribute(6, "Template", (RenderFragment)(separator =>
                separator.AddMarkupContent(0, "<div class=\"panelbar-separator\"></div>")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Shared builder for one labelled input; the getter, setter and expression must all target
        /// the same property, because the expression is what validation uses to find that field's
        /// messages.
        /// </summary>
        private void RenderTextItem<TInput>(RenderTreeBuilder builder, int sequence, string label, string testClass, int maxLength,
            Func<string> getValue, Action<string> setValue, Expression<Func<string>> valueExpression, bool required = false)
            where TInput : IComponent
        {
            // The region gives each call its own sequence numbering, so the fixed numbers 0 to 11
            // below can repeat across calls without confusing Blazor's diffing; the caller's
            // sequence (0 to 4) keeps the items apart.
            builder.OpenRegion(sequence);
            builder.OpenComponent<FormItem>(0);
            builder.AddAttribute(1, "Template", (RenderFragment)(template =>
            {
                template.OpenElement(0, "div");
                template.OpenElement(1, "span");
                template.AddContent(2, L(label));
                template.CloseElement();
                if (required)
                {
                    template.AddMarkupContent(3, "<span class=\"required-color\"> *</span>");
                }
                template.CloseElement();

                template.OpenComponent<TInput>(4);
                template.AddAttribute(5, "Class", testClass);
                template.AddAttribute(6, "MaxLength", (int?)maxLength);
                // getValue runs when the template renders, so after ValueChanged updates the model
                // and this component re-renders, the input shows the stored value.
                template.AddAttribute(7, "Value", getValue());
                template.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                template.AddAttribute(9, "ValueExpression", valueExpression);
                template.CloseComponent();

                if (required)
                {
                    // The message is tied to the same expression, so for Name it shows the
                    // localized Required error once validation runs.
                    template.OpenComponent<LocalizeTelerikValidationMessage<string>>(10);
                    template.AddAttribute(11, "For", valueExpression);
                    template.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void RenderFormButtons(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "buttons-container");

            builder.OpenComponent<TelerikButton>(2);
            builder.AddAttribute(3, "Class", "grow-button");
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)NavigateBack));
            // Explicit Button type keeps Cancel from submitting the form; it only navigates back.
            builder.AddAttribute(5, "ButtonType", ButtonType.Button);
            builder.AddAttribute(6, "ThemeColor", "base");
            builder.AddAttribute(7, "FillMode", "solid");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Cancel"))));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(9);
            builder.AddAttribute(10, "Class", "grow-button");
            builder.AddAttribute(11, "ThemeColor", "primary");
            builder.AddAttribute(12, "FillMode", "solid");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Submit"))));
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// Order matters: the model is copied before the loader shows, and navigation happens only
        /// after Create completes.
        /// </summary>
        private async Task OnValidSubmit()
        {
            var costCodeDetail = FormToCostCodeDetail();

            LoaderService.Show();
            await _costCodeRemoteDataProvider.Create(costCodeDetail);
            LoaderService.Hide();
            await NavigateBack();
        }
        
        private async Task NavigateBack()
        {
            // Uses the browser's own history, so the page returns to wherever the user came from
            // rather than a fixed route.
            await JSRuntime.InvokeVoidAsync("history.back");
        }
        
        private CostCodeDetail FormToCostCodeDetail()
        {
            // New cost codes are always created active; the form's Name and Comments become
            // Description and Notes.
            return new CostCodeDetail
            {
                Number = _addCostCodeForm.Number,
                IsActive = true,
                Description = _addCostCodeForm.Name,
                SpanishName = _addCostCodeForm.SpanishName,
                FrenchName = _addCostCodeForm.FrenchName,
                Notes = _addCostCodeForm.Comments
            };
        }
        
        /// <summary>
        /// Passes text and optional format arguments to the injected localization service; every
        /// visible label and button text goes through here.
        /// </summary>
        private string L(string s, params object?[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        [Inject] private ICostCodeRemoteDataProvider _costCodeRemoteDataProvider { get; set; }
        [Inject] private ILoaderService LoaderService { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private Fabric.Services.ILocalizationService LocalizationService { get; set; }

        private sealed class AddCostCodeForm
        {
            public string Number { get; set; }

            [Required]
            public string Name { get; set; } = string.Empty;

            public string SpanishName { get; set; }
            public string FrenchName { get; set; }
            public string Comments { get; set; }
        }
    }
}
