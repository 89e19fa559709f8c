/*
 * Shows a read-only view of one cost code picked by the GUID in the route, with localized labels
 * for name, ID, Spanish, French and comments. OnInitialized fetches the record through the native
 * data service before the first render. If nothing is found, an empty CostCodeDetail created at
 * construction stays in place, so the labels render with blank values instead of failing.
 * RenderLabel builds each label-and-value row, and the back button returns through browser
 * history.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Fabric.Blazor.UI.Pages.Manage.CostCode
{
    /// <summary>
    /// The interpolated string yields {CostCodeId:guid}, so only URLs whose last segment parses as
    /// a GUID reach this page and bind CostCodeId.
    /// </summary>
    [Route($"/manage/costcode-details/{{{nameof(CostCodeId)}:guid}}")]
    public class CostCodeDetails : ComponentBase
    {
        [Parameter]
        public Guid CostCodeId { get; set; }
        
        [Inject] private INativeDataService _nativeDataService { get; set; }
        [Inject] private ILocalizationService _localizationService { get; set; }
        [Inject] private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Starts as an empty object so rendering never dereferences null; it is replaced only when
        /// the fetch returns a record.
        /// </summary>
        private Fabric.Model.DataObjects.CostCodeDetail? _costCodeDetails = new Fabric.Model.DataObjects.CostCodeDetail();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<NavigationBar>(0);
            builder.AddAttribute(1, "Title", L("Cost Code Details"));
            builder.AddAttribute(2, "OnClose", EventCallback.Factory.Create(this, (Func<Task>)(async () =>
            {
                await JSRuntime.InvokeVoidAsync("history.back");
            })));
            builder.AddAttribute(3, "Mode", NavigationBar.Modes.Back);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container-list-labels");

            RenderLabel(builder, 8, "Name", _costCodeDetails.Description);
            RenderLabel(builder, 9, "ID", _costCodeDetails.Number);
            RenderLabel(builder, 10, "Spanish", _costCodeDetails.SpanishName);
            RenderLabel(builder, 11, "French", _costCodeDetails.FrenchName);

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "disabled-color");
            builder.AddContent(14, L("Comments"));
            builder.AddMarkupContent(15, ":&nbsp;");
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "disabled-color comments-frame");
            // Notes go in as text content, so any markup in them is encoded rather than rendered
            // as HTML.
            builder.AddContent(18, _costCodeDetails.Notes);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region isolates the inner sequence numbers 0 to 6 so this helper can be called once
        /// per field; the label is localized but the value is shown as stored.
        /// </summary>
        private void RenderLabel(RenderTreeBuilder builder, int sequence, string label, string value)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-label");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "disabled-color");
            builder.AddContent(4, L(label));
            builder.AddMarkupContent(5, ":&nbsp;");
            builder.CloseElement();
            builder.AddContent(6, value);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Runs once per component instance, so the lookup uses the CostCodeId present at first
        /// initialization; a null result leaves the blank placeholder in place.
        /// </summary>
        protected override void OnInitialized()
        {
            var costCodeDetail = _nativeDataService.FetchCostCode(CostCodeId);
            
            if (costCodeDetail != null)
            {
                _costCodeDetails = costCodeDetail;
            }
        }
        private string L(string s, params object?[] args)
        {
            return _localizationService.Localize(s, args);
        }
    }
}
