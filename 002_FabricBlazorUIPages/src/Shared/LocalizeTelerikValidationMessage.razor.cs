/*
 * Renders Telerik's validation message for the field selected by For, with custom child content in
 * place of the default output. For each message, the child content emits one span whose text is
 * passed through the injected localization service. The span carries the form error CSS classes so
 * the localized messages keep that styling.
 */
using System.Linq.Expressions;

using Fabric.Services;

using Microsoft.AspNetCore.Components;

namespace Fabric.Blazor.UI.Pages.Shared;

public class LocalizeTelerikValidationMessage<TValue> : ComponentBase
{
    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    [Parameter]
    public Expression<Func<TValue>> For { get; set; }

    /// <summary>
    /// Forwards to the localization service. Below, it is called with the raw validation message as
    /// the key and no format arguments.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder) {
        __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikValidationMessage<TValue>>(0);
        __builder.AddComponentParameter(1, "For", For);
        __builder.AddComponentParameter(2, "ChildContent", new Microsoft.AspNetCore.Components.RenderFragment<System.Collections.Generic.IEnumerable<System.String>>((System.Collections.Generic.IEnumerable<System.String> context) => (__builder2) => {
            foreach (var c in context)
            {
                __builder2.OpenElement(3, "span");
                __builder2.AddAttribute(4, "class", "k-form-error k-invalid-message");
                __builder2.AddContent(5, L(c));
                __builder2.CloseElement();
            }
        }));
        __builder.CloseComponent();
    }
}
