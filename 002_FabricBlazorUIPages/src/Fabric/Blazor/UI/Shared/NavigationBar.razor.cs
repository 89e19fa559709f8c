/*
 * Renders a three-part title bar: a left icon that invokes OnClose, the Title in the centre, and
 * an optional action label on the right. The action label invokes OnAction only while
 * IsActionEnabled is true. Mode changes only which left icon is drawn; the close callback is the
 * same in both modes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Shared
{
    public class NavigationBar : ComponentBase
    {
        /// <summary>
        /// An attribute name with no value, written onto each rendered element so that styles keyed
        /// to that attribute match this component's markup.
        /// </summary>
        private const string CssScope = "b-1971hja4yo";

        [Parameter]
        public string? Title { get; set; }

        [Parameter]
        public Modes Mode { get; set; }

        [Parameter]
        public EventCallback OnClose { get; set; }

        [Parameter]
        public string? ActionTitle { get; set; }

        /// <summary>
        /// Specifies whether the action button (if there is one) can be clicked.
        /// </summary>
        [Parameter]
        public bool IsActionEnabled { get; set; } = true;

        [Parameter]
        public EventCallback OnAction { get; set; }

        /// <summary>
        /// The action element stays clickable when disabled, so this check is what blocks the
        /// callback. An OnAction with no delegate completes without doing anything.
        /// </summary>
        public async Task OnActionButtonClick()
        {
            if (IsActionEnabled)
            {
                await OnAction.InvokeAsync();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "title-bar");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "title-bar-left");
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
            builder.AddAttribute(6, CssScope);
            builder.OpenComponent<TelerikSvgIcon>(7);
            builder.AddComponentParameter(8, "Class", "icon-padding-left-right");
            // Back shows a left chevron. Close, the default enum value, and any other value show
            // an X.
            builder.AddComponentParameter(9, "Icon", (ISvgIcon)(Mode == Modes.Back ? SvgIcon.ChevronLeft : SvgIcon.X));
            builder.AddComponentParameter(10, "Size", "lg");
            builder.AddComponentParameter(11, "ThemeColor", "light");
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n    ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "title-bar-center");
            builder.AddAttribute(15, CssScope);
            builder.AddContent(16, Title);
            builder.CloseElement();
            builder.AddMarkupContent(17, "\n    ");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "title-bar-right");
            builder.AddAttribute(20, CssScope);
            // The right slot is always rendered, but the action element appears only when
            // ActionTitle has text. A null or empty ActionTitle leaves the slot empty.
            if (!string.IsNullOrEmpty(ActionTitle))
            {
                builder.OpenElement(21, "div");
                // Yields "action-title action-disabled" when disabled and "action-title " with a
                // trailing space when enabled.
                builder.AddAttribute(22, "class", "action-title " + (!IsActionEnabled ? "action-disabled" : string.Empty));
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnActionButtonClick));
                builder.AddAttribute(24, CssScope);
                builder.AddContent(25, ActionTitle);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        public enum Modes
        {
            Close,
            Back
        }
    }
}
