/*
 * Builds the application layout by hand. A Telerik root component wraps an error boundary. The
 * boundary's normal content is a loader, a top-right toast notification and the routed page Body,
 * and the notification is cascaded to that Body. When the boundary shows its error content, a
 * close icon calls Dismiss, which forwards to the cascaded host access. The notification instance
 * reaches NotificationService only through a reference capture made during rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Shared
{
    public class MainLayout : LayoutComponentBase
    {
        /// <summary>
        /// Supplied by an ancestor as a cascading value. Dismiss relies on it being set before the
        /// error content can be clicked.
        /// </summary>
        [CascadingParameter] public required IBlazorHostAccess HostAccess { get; set; }

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree when the notification component
        /// renders, not through a component parameter.
        /// </summary>
        public required TelerikNotification NotificationService {  get; set; }

        public void Dismiss()
        {
            HostAccess.Dismiss();
        }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can diff successive renders. Adding
        /// or reordering frames needs new numbers that stay constant, not computed ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikRootComponent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(rootBuilder =>
            {
                rootBuilder.OpenComponent<LoggingErrorBoundary>(2);
                rootBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<LoaderComponent>(4);
                    contentBuilder.CloseComponent();
                    contentBuilder.AddMarkupContent(5, "\n            ");

                    contentBuilder.OpenComponent<TelerikNotification>(6);
                    contentBuilder.AddComponentParameter(7, "HorizontalPosition", NotificationHorizontalPosition.Right);
                    contentBuilder.AddComponentParameter(8, "VerticalPosition", NotificationVerticalPosition.Top);
                    contentBuilder.AddComponentParameter(9, "Class", "toast-notification");
                    contentBuilder.AddComponentReferenceCapture(10, value => NotificationService = (TelerikNotification)value);
                    contentBuilder.CloseComponent();
                    contentBuilder.AddMarkupContent(11, "\n            ");

                    // Passes NotificationService as read at this point to every component under
                    // Body. IsFixed tells the framework the value won't change, so descendants
                    // don't subscribe to updates.
                    contentBuilder.OpenComponent<CascadingValue<TelerikNotification>>(12);
                    contentBuilder.AddComponentParameter(13, "Value", NotificationService);
                    contentBuilder.AddComponentParameter(14, "IsFixed", true);
                    contentBuilder.AddComponentParameter(15, "ChildContent", (RenderFragment)(bodyBuilder =>
                    {
                        bodyBuilder.AddContent(16, Body);
                    }));
                    contentBuilder.CloseComponent();
                }));
                // The error content receives the caught exception but ignores it. It shows a
                // generic message and a clickable close icon bound to Dismiss.
                rootBuilder.AddAttribute(17, "ErrorContent", (RenderFragment<Exception>)(exception => errorBuilder =>
                {
                    errorBuilder.OpenElement(18, "div");
                    errorBuilder.AddAttribute(19, "class", "blazor-error-boundary");
                    errorBuilder.OpenElement(20, "div");
                    errorBuilder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Dismiss));
                    errorBuilder.OpenComponent<TelerikSvgIcon>(22);
                    errorBuilder.AddComponentParameter(23, "Class", "icon-padding-left-right");
                    errorBuilder.AddComponentParameter(24, "Icon", (ISvgIcon)SvgIcon.X);
                    errorBuilder.AddComponentParameter(25, "Size", "lg");
                    errorBuilder.AddComponentParameter(26, "ThemeColor", "light");
                    errorBuilder.CloseComponent();
                    errorBuilder.CloseElement();
                    errorBuilder.AddMarkupContent(27, "\n                An error has occurred.\n            ");
                    errorBuilder.CloseElement();
                }));
                rootBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
