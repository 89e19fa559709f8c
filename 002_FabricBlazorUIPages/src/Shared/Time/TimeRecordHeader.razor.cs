/*
 * Renders a card header for a single time record of any type T. A Telerik card wraps a padded
 * body, and the two are built through nested render fragments so the content sits inside both
 * components. The body shows a caller-supplied time template, an optional Edit Time button, and
 * the location and cost code strings. The record itself is never displayed; it is only handed back
 * through EditClicked when the button is pressed, so the parent decides what editing means.
 */
using Fabric.Services;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Shared.Time
{
    public class TimeRecordHeader<T> : ComponentBase
    {
        #region Rendering

        /// <summary>
        /// Added as a valueless attribute to every plain element below, so they all carry the same
        /// marker. The Telerik components rendered inside do not receive it.
        /// </summary>
        private const string ScopeAttribute = "b-kr88p7phfv";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikCard>(0);
            builder.AddComponentParameter(1, "Class", "timecard-punch-container");
            // The card's ChildContent is a method group cast to RenderFragment, so RenderCardBody
            // runs when the card renders its content, not at this point.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderCardBody);
            builder.CloseComponent();
        }

        private void RenderCardBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CardBody>(3);
            builder.AddComponentParameter(4, "Class", "standard-padding");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderCardContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers only need to be unique within this fragment, so continuing from 6 is
        /// allowed but not required. The outer div holds a row with the time and the button, then
        /// the location line, then the cost code line.
        /// </summary>
        private void RenderCardContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, ScopeAttribute);

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "display-time-edit-time");
            builder.AddAttribute(10, ScopeAttribute);

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, ScopeAttribute);
            builder.AddContent(13, TimeDisplayTemplate);
            builder.CloseElement();

            // When CanEdit is false the button is left out entirely rather than disabled, and the
            // row holds only the time template.
            if (CanEdit)
            {
                builder.OpenComponent<TelerikButton>(14);
                builder.AddComponentParameter(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEditClicked));
                builder.AddComponentParameter(16, "ThemeColor", "primary");
                builder.AddComponentParameter(17, "FillMode", "solid");
                builder.AddAttribute(18, "ChildContent", (RenderFragment)(content => content.AddContent(19, L("Edit Time"))));
                builder.CloseComponent();
            }

            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "aria-label", "Location");
            builder.AddAttribute(23, ScopeAttribute);
            builder.AddContent(24, LocationDisplay);
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "aria-label", "Cost Code");
            builder.AddAttribute(28, ScopeAttribute);
            builder.AddContent(29, CostCodeDisplay);
            builder.CloseElement();

            builder.CloseElement();
        }

        #endregion
        #region Externalized Parameters

        [Parameter, EditorRequired]
        public T Value { get; set; }

        [Parameter, EditorRequired]
        public string LocationDisplay { get; set; }

        [Parameter, EditorRequired]
        public string CostCodeDisplay { get; set; }

        [Parameter, EditorRequired]
        public RenderFragment TimeDisplayTemplate { get; set; }

        /// <summary>
        /// Defaults to true, so a caller that omits it despite the editor hint still gets the Edit
        /// button.
        /// </summary>
        [Parameter, EditorRequired]
        public bool CanEdit { get; set; } = true;

        [Parameter]
        public EventCallback<T> EditClicked { get; set; }

        #endregion
        #region Private Parameters

        /// <summary>
        /// Sends the current Value to the parent so it knows which record was chosen. If no
        /// EditClicked handler was bound, the default EventCallback invokes nothing.
        /// </summary>
        private void OnEditClicked()
        {
            EditClicked.InvokeAsync(Value);
        }

        #endregion
        #region Localization

        /// <summary>
        /// Only the button caption passes through this helper here.
        /// </summary>
        private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

        #endregion
        #region Injections

        [Inject] private IUserPermissionService UserPermissionService { get; set; }
        [Inject] private ILocalizationService LocalizationService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IAppPrefsService AppPrefsService { get; set; }

        #endregion
    }
}
