/*
 * Renders a collapsible Telerik panel bar that summarizes the job clocks in JobClockDetails: a
 * count line followed by one row per clock showing its serial and its issue time. OnInitialized
 * takes the count once, while the per-clock rows are rebuilt from the list on every render.
 * Expansion state makes a round trip: _isExpanded goes in as ExpandedItems, and the
 * ExpandedItemsChanged callback replaces it.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Manage.Location
{
    public class LocationDetailsJobClockInformation : ComponentBase
    {
        private const string ScopeAttribute = "b-idj3wpwpzj";

        /// <summary>
        /// Null is tolerated. The count becomes 0 and no clock rows are rendered.
        /// </summary>
        [Parameter, EditorRequired] public List<JobClockDetail> JobClockDetails { get; set; }
        public int jobClockCount { get; set; }

        [Inject] private IConnectivityService ConnectivityService { get; set; }
        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private IUserPermissionService UserPermissionService { get; set; }
        [Inject] private ILocalizationService LocalizationService { get; set; }
        [Inject] private IAppPrefsService AppPrefsService { get; set; }

        protected override void OnInitialized()
        {
            _isExpanded = new List<object>() { 0 };
            // This is the only place the count is computed. Because OnInitialized runs once per
            // component instance, a JobClockDetails list supplied later changes the rows rendered
            // below but not this number.
            jobClockCount = JobClockDetails != null ? JobClockDetails.Count : 0;
            StateHasChanged();
        }

        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenComponent<TelerikPanelBar>(3);
            builder.AddComponentParameter(4, "Class", "no-selection-panelbar full-width");
            builder.AddComponentParameter(5, "Data", (IEnumerable<object>)new List<object>() { 1 });
            builder.AddComponentParameter(6, "ExpandedItems", _isExpanded);
            builder.AddComponentParameter(7, "ExpandedItemsChanged",
                EventCallback.Factory.Create<IEnumerable<object>>(this, value => _isExpanded = value));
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
                    header.AddContent(17, L("JobClock Information"));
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
                    // The label is literal markup, so ScopeAttribute is concatenated into the tag
                    // text to give this div the same marker that AddAttribute gives the other
                    // elements.
                    content.AddMarkupContent(27, "<div class=\"disabled-color\" " + ScopeAttribute + ">JobClock &nbsp;&nbsp;&nbsp;</div>\n                            ");
                    content.OpenElement(28, "span");
                    content.AddAttribute(29, ScopeAttribute);
                    // With three clocks this renders "3", a non-breaking space and then the
                    // localized "assigned". The int goes through AddContent, which renders its
                    // text form.
                    content.AddContent(30, jobClockCount);
                    content.AddContent(31, " \u00A0");
                    content.AddContent(32, L("assigned"));
                    content.CloseElement();
                    content.CloseElement();

                    // Without this guard the foreach would throw on a null list. The count line
                    // above already shows 0 in that case.
                    if (JobClockDetails != null)
                    {
                        // Every iteration reuses sequence numbers 33 to 43. That is expected
                        // inside a loop, because the numbers identify source positions, not
                        // individual rows.
                        foreach (JobClockDetail clock in JobClockDetails)
                        {
                            content.OpenElement(33, "div");
                            content.AddAttribute(34, "class", "container-label default-margin-left");
                            content.AddAttribute(35, ScopeAttribute);
                            content.OpenElement(36, "span");
                            content.AddAttribute(37, ScopeAttribute);
                            content.AddContent(38, clock.Serial);
                            content.CloseElement();
                            content.AddMarkupContent(39, "                                    &nbsp;&nbsp;\n\n                                    ");
                            content.OpenElement(40, "div");
                            content.AddAttribute(41, "class", "disabled-color default-margin-left");
                            content.AddAttribute(42, ScopeAttribute);
                            DateTime issued = clock.Issued;
                            // Both ToString calls use the current culture. A clock issued at 9:05
                            // in the morning renders as "9:05 AM ", then the localized "on" and a
                            // space, then the abbreviated month, the day without a leading zero
                            // and the four-digit year.
                            string issuedText = issued.ToString("h:mm tt ") + L("on") + " " + issued.Date.ToString("MMM d, yyyy");
                            content.AddContent(43, issuedText);
                            content.CloseElement();
                            content.CloseElement();
                        }
                    }

                    content.CloseElement();
                }));
                bindings.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Defaults to an empty list so that it is never null before OnInitialized replaces it.
        /// </summary>
        private IEnumerable<object> _isExpanded { get; set; } = new List<object>();
    }
}
