/*
 * Renders a location's contact details as one collapsible Telerik panel bar: a localized "Contact
 * Information" header above rows for contact name, home phone, mobile phone and email, all read
 * from LocationDetails. BuildRenderTree builds the markup by hand, passes every label through L
 * and tags every element with ScopeAttribute. Expansion state lives in _isExpanded: OnInitialized
 * seeds it, each render passes it to the panel bar as ExpandedItems, and the ExpandedItemsChanged
 * callback replaces it, so the next render hands the panel's latest state back to it.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Manage.Location
{
    public class LocationDetailsContactInformation : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute name to every element this component renders, including
        /// the header and content templates, so each element carries the same marker.
        /// </summary>
        private const string ScopeAttribute = "b-x49ois492d";

        /// <summary>
        /// May still be null when rendering, because every field read below goes through ?. and
        /// then renders as an empty span rather than throwing.
        /// </summary>
        [Parameter, EditorRequired] public LocationDetail LocationDetails { get; set; }

        [Inject] private IConnectivityService ConnectivityService { get; set; }
        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private IUserPermissionService UserPermissionService { get; set; }
        [Inject] private ILocalizationService LocalizationService { get; set; }
        [Inject] private IAppPrefsService AppPrefsService { get; set; }

        /// <summary>
        /// Replaces the empty default with a one-entry list, so ExpandedItems is non-empty from the
        /// first render on.
        /// </summary>
        protected override void OnInitialized()
        {
            _isExpanded = new List<object>() { 0 };
            StateHasChanged();
        }

        /// <summary>
        /// Forwards the key and any format arguments to the localization service, and every visible
        /// label in this component goes through it.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        /// <summary>
        /// Sequence numbers are fixed literals in increasing order that mark source positions, so
        /// Blazor's diff can match nodes between renders. New nodes need new numbers, not
        /// renumbered existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenComponent<TelerikPanelBar>(3);
            builder.AddComponentParameter(4, "Class", "no-selection-panelbar full-width");
            // A single data item means the panel bar has one entry, so the header and content
            // templates each render once. The template context is that item and is not read.
            builder.AddComponentParameter(5, "Data", (IEnumerable<object>)new List<object>() { 1 });
            builder.AddComponentParameter(6, "ExpandedItems", _isExpanded);
            // The callback is created with this component as receiver, so the assignment is
            // followed by a re-render of this component, which feeds the stored value back through
            // ExpandedItems.
            builder.AddComponentParameter(7, "ExpandedItemsChanged",
                EventCallback.Factory.Create<IEnumerable<object>>(this, value => _isExpanded = value));
            // The header and content templates are declared in two separate PanelBarBinding
            // components, the first holding only HeaderTemplate and the second only
            // ContentTemplate.
            builder.AddAttribute(8, "PanelBarBindings", (RenderFragment)(bindings =>
            {
                bindings.OpenComponent<PanelBarBinding>(9);
                bindings.AddAttribute(10, "HeaderTemplate", (RenderFragment<object>)(context => header =>
                {
                    header.OpenElement(11, "div");
                    header.AddAttribute(12, "class", "line-standard");
                    header.AddAttribute(13, ScopeAttribute);
                    header.OpenElement(14, "div");
                    header.AddAttribute(15, "class", "text-line-title");
                    header.AddAttribute(16, ScopeAttribute);
                    header.AddContent(17, L("Contact Information"));
                    header.CloseElement();
                    header.CloseElement();
                }));
                bindings.CloseComponent();
                bindings.AddMarkupContent(18, "\n            ");
                bindings.OpenComponent<PanelBarBinding>(19);
                bindings.AddAttribute(20, "ContentTemplate", (RenderFragment<object>)(context => content =>
                {
                    content.OpenElement(21, "div");
                    content.AddAttribute(22, "class", "standard-listview-item container-list-labels xlarge-line-height");
                    content.AddAttribute(23, ScopeAttribute);

                    content.OpenElement(24, "div");
                    content.AddAttribute(25, "class", "container-label");
                    content.AddAttribute(26, ScopeAttribute);
                    content.OpenElement(27, "div");
                    content.AddAttribute(28, "class", "disabled-color");
                    content.AddAttribute(29, ScopeAttribute);
                    content.AddContent(30, L("Contact"));
                    // The Contact label uses a text-encoded U+00A0 after the colon, while the
                    // other rows add "&nbsp;" as markup. Both render a non-breaking space, but the
                    // entity works only through AddMarkupContent, since AddContent would escape
                    // it.
                    content.AddContent(31, ":\u00A0");
                    content.CloseElement();
                    content.AddMarkupContent(32, "\n                            ");
                    content.OpenElement(33, "span");
                    content.AddAttribute(34, ScopeAttribute);
                    content.AddContent(35, LocationDetails?.Contact);
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(36, "\n\n                        ");

                    content.OpenElement(37, "div");
                    content.AddAttribute(38, "class", "container-label");
                    content.AddAttribute(39, ScopeAttribute);
                    content.OpenElement(40, "span");
                    content.AddAttribute(41, "class", "disabled-color");
                    content.AddAttribute(42, ScopeAttribute);
                    content.AddContent(43, L("Home"));
                    content.AddContent(44, ":");
                    content.CloseElement();
                    content.AddMarkupContent(45, "&nbsp;\n                            ");
                    content.OpenElement(46, "span");
                    content.AddAttribute(47, ScopeAttribute);
                    content.AddContent(48, LocationDetails?.HomePhone);
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(49, "\n\n                        ");

                    content.OpenElement(50, "div");
                    content.AddAttribute(51, "class", "container-label");
                    content.AddAttribute(52, ScopeAttribute);
                    content.OpenElement(53, "span");
                    content.AddAttribute(54, "class", "disabled-color");
                    content.AddAttribute(55, ScopeAttribute);
                    content.AddContent(56, L("Mobile"));
                    content.AddContent(57, ":");
                    content.CloseElement();
                    content.AddMarkupContent(58, "&nbsp;\n                            ");
                    content.OpenElement(59, "span");
                    content.AddAttribute(60, ScopeAttribute);
                    content.AddContent(61, LocationDetails?.MobilePhone);
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(62, "\n\n                        ");

                    content.OpenElement(63, "div");
                    content.AddAttribute(64, "class", "container-label");
                    content.AddAttribute(65, ScopeAttribute);
                    content.OpenElement(66, "span");
                    content.AddAttribute(67, "class", "disabled-color");
                    content.AddAttribute(68, ScopeAttribute);
                    content.AddContent(69, L("Email"));
                    content.AddContent(70, ":");
                    content.CloseElement();
                    content.AddMarkupContent(71, "&nbsp;\n                            ");
                    content.OpenElement(72, "span");
                    content.AddAttribute(73, ScopeAttribute);
                    content.AddContent(74, LocationDetails?.Email);
                    content.CloseElement();
                    content.CloseElement();

                    content.CloseElement();
                }));
                bindings.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Initialized to an empty list so that it is never null, even before OnInitialized has
        /// replaced it.
        /// </summary>
        private IEnumerable<object> _isExpanded { get; set; } = new List<object>();
    }
}
