/*
 * Renders a read-only detail page for one employee, chosen by a GUID in the route. OnInitialized
 * loads the employee record and its keytabs. For each distinct cost code among those keytabs, it
 * caches a display name from GetCostCodeName, and BuildRenderTree later reads all of these fields.
 * The page shows a plain label block followed by up to four collapsible TelerikPanelBar sections
 * (contact, address, additional and keytab). Each section is bound to a one-item data list whose
 * value, 0 to 3, identifies it in the shared _isExpanded set. Visible text goes through L, and
 * closing the navigation bar steps back in browser history.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;
using static Fabric.Blazor.UI.Shared.NavigationBar;

namespace Fabric.Blazor.UI.Pages.Manage.Employee;

/// <summary>
/// The :guid constraint lets only URLs whose last segment parses as a GUID reach this page, and the
/// parsed value is bound to EmployeeGuid.
/// </summary>
[Route("/manage/employee-details/{EmployeeGuid:guid}")]
public class EmployeeDetails : ComponentBase
{
/// <summary>
/// Scope attribute added to every element this component emits and also written inside the raw
/// markup strings, so styles scoped by this attribute apply to them; changing it means changing
/// each of those places together.
/// </summary>
private const string ScopeAttribute = "b-foxzqm0bf9";

/// <summary>
/// Inline SVG phone glyph kept as raw markup so it can be passed as ChildContent of TelerikSvgIcon;
/// AddMarkupContent emits the text as-is, so the scope attribute is written into the string itself.
/// </summary>
private const string PhoneIconMarkup = "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" version=\"1.1\" viewBox=\"0 0 90 90\" class=\"height-large\" xml:space=\"preserve\" b-foxzqm0bf9><g class=\"phone-icon-frame\" transform b-foxzqm0bf9><path d=\"M 38.789 51.211 l 10.876 10.876 c 0.974 0.974 2.471 1.194 3.684 0.543 l 13.034 -6.997 c 0.964 -0.518 2.129 -0.493 3.07 0.066 l 19.017 11.285 c 1.357 0.805 1.903 2.489 1.268 3.933 c -1.625 3.698 -4.583 10.476 -5.758 13.473 c -0.247 0.631 -0.615 1.209 -1.127 1.652 c -12.674 10.986 -37.89 -2.4 -57.191 -21.701 C 6.358 45.039 -7.028 19.823 3.958 7.149 c 0.444 -0.512 1.022 -0.88 1.652 -1.127 c 2.996 -1.175 9.775 -4.133 13.473 -5.758 c 1.444 -0.635 3.128 -0.089 3.933 1.268 l 11.285 19.017 c 0.558 0.941 0.583 2.106 0.066 3.07 L 27.37 36.651 c -0.651 1.213 -0.431 2.71 0.543 3.684 C 27.913 40.335 38.789 51.211 38.789 51.211 z\" class=\"phone-icon\" transform=\" matrix(1 0 0 1 0 0) \" stroke-linecap=\"round\" b-foxzqm0bf9></path></g></svg>";

[CascadingParameter]
public IBlazorHostAccess HostAccess { get; set; }

/// <summary>
/// Bound from the route segment; OnInitialized uses it for both the employee lookup and the keytab
/// lookup.
/// </summary>
[Parameter]
public Guid EmployeeGuid { get; set; }

/// <summary>
/// Starts as an empty record so BuildRenderTree has something to read when FetchEmployee returns
/// null; the page then shows empty or default values.
/// </summary>
private EmployeeDetail _employeeDetail = new EmployeeDetail();

/// <summary>
/// Shared by all four panel bars. Each bar's Data is a single boxed integer (0, 1, 2 or 3), and a
/// bar shows its item expanded when that integer is in this set.
/// </summary>
private IEnumerable<object> _isExpanded { get; set; } = new List<object>();

/// <summary>
/// Stays empty when the employee isn't found, so the keytab panel then reports 0 assigned and lists
/// no rows.
/// </summary>
private List<Keytab> _keytabs = new List<Keytab>();

/// <summary>
/// Maps a cost code GUID to its display name, filled in OnInitialized; keytabs whose cost code has
/// no entry render without a name.
/// </summary>
private Dictionary<Guid, string> _costCodeNames = new Dictionary<Guid, string>();

[Inject]
private IAppPrefsService _appPrefsService { get; set; }

[Inject]
private INativeDataService _nativeDataService { get; set; }

[Inject]
private ILocalizationService _localizationService { get; set; }

[Inject]
private IJSRuntime JSRuntime { get; set; }

/// <summary>
/// Builds the page directly with RenderTreeBuilder. The sequence numbers are fixed literals that
/// Blazor uses to match frames between renders, so each must stay tied to its source position: new
/// frames need new unused numbers. Numbers inside the foreach repeat on every iteration, which is
/// allowed because they identify the code position, not the item.
/// </summary>
protected override void BuildRenderTree(RenderTreeBuilder builder)
{
    builder.OpenComponent<NavigationBar>(0);
    builder.AddComponentParameter(1, "Title", L("Employee Details"));
    // Closing goes back one entry in browser history through JS interop instead of to a fixed
    // route, so the user returns to whichever page opened this one.
    builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, async () =>
    {
        await JSRuntime.InvokeVoidAsync("history.back");
    }));
    builder.AddComponentParameter(3, "Mode", Modes.Back);
    builder.CloseComponent();
    builder.AddMarkupContent(4, "\n\n");

    // Plain label block holding name, ID, PIN indicator and comments; it is rendered whether or
    // not the employee was found.
    builder.OpenElement(5, "div");
    builder.AddAttribute(6, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
    builder.AddAttribute(7, ScopeAttribute);
    // Each field row is a container-label div holding a disabled-color label div followed by the
    // value.
    builder.OpenElement(8, "div");
    builder.AddAttribute(9, "class", "container-list-labels");
    builder.AddAttribute(10, ScopeAttribute);

    builder.OpenElement(11, "div");
    builder.AddAttribute(12, "class", "container-label");
    builder.AddAttribute(13, ScopeAttribute);
    builder.OpenElement(14, "div");
    builder.AddAttribute(15, "class", "disabled-color");
    builder.AddAttribute(16, ScopeAttribute);
    builder.AddContent(17, L("Name"));
    builder.AddMarkupContent(18, ":&nbsp;\n            ");
    builder.CloseElement();
    builder.AddMarkupContent(19, "\n            ");
    // FormatName is given the preferences service, so the name layout is decided there and not in
    // this component.
    builder.AddContent(20, _employeeDetail.FormatName(_appPrefsService));
    builder.CloseElement();
    builder.AddMarkupContent(21, "\n        ");

    builder.OpenElement(22, "div");
    builder.AddAttribute(23, "class", "container-label");
    builder.AddAttribute(24, ScopeAttribute);
    builder.OpenElement(25, "div");
    builder.AddAttribute(26, "class", "disabled-color");
    builder.AddAttribute(27, ScopeAttribute);
    builder.AddContent(28, L("ID"));
    builder.AddMarkupContent(29, ":&nbsp;\n            ");
    builder.CloseElement();
    builder.AddMarkupContent(30, "\n            ");
    builder.AddContent(31, _employeeDetail.EmployeeNumber);
    builder.CloseElement();
    builder.AddMarkupContent(32, "\n        ");

    builder.OpenElement(33, "div");
    builder.AddAttribute(34, "class", "container-label");
    builder.AddAttribute(35, ScopeAttribute);
    builder.OpenElement(36, "div");
    builder.AddAttribute(37, "class", "disabled-color");
    builder.AddAttribute(38, ScopeAttribute);
    builder.AddContent(39, L("Pin"));
    builder.AddMarkupContent(40, ":&nbsp;\n            ");
    builder.CloseElement();
    // The PIN itself is never written to the page. A non-empty PIN shows four asterisks whatever
    // its length, and an empty or null PIN leaves the value blank.
    if (!string.IsNullOrEmpty(_employeeDetail.Pin))
    {
        builder.AddMarkupContent(41, "<div b-foxzqm0bf9>****</div>");
    }
    builder.CloseElement();
    builder.AddMarkupContent(42, "\n        ");

    // The comments label and its frame sit directly in the list container, not inside a
    // container-label row like the fields above.
    builder.OpenElement(43, "div");
    builder.AddAttribute(44, "class", "disabled-color");
    builder.AddAttribute(45, ScopeAttribute);
    builder.AddContent(46, L("Comments"));
    builder.AddMarkupContent(47, ":&nbsp;\n        ");
    builder.CloseElement();
    builder.AddMarkupContent(48, "\n        ");
    builder.OpenElement(49, "div");
    builder.AddAttribute(50, "class", "disabled-color comments-frame");
    builder.AddAttribute(51, ScopeAttribute);
    builder.AddContent(52, _employeeDetail.Comments);
    builder.CloseElement();
    builder.CloseElement();
    builder.CloseElement();

    // The contact section is left out entirely when home phone, mobile phone and email are all
    // null or empty. The other three sections are always rendered, even when their values are
    // blank.
    if (!string.IsNullOrEmpty(_employeeDetail.HomePhone) || !string.IsNullOrEmpty(_employeeDetail.MobilePhone) || !string.IsNullOrEmpty(_employeeDetail.Email))
    {
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
        builder.AddAttribute(55, ScopeAttribute);
        builder.OpenComponent<TelerikPanelBar>(56);
        builder.AddComponentParameter(57, "Class", "no-selection-panelbar full-width");
        // Item 0 is this section's key in _isExpanded, so the same value must be in the
        // OnInitialized list for the section to start open.
        builder.AddComponentParameter(58, "Data", new List<object> { 0 });
        builder.AddComponentParameter(59, "ExpandedItems", _isExpanded);
        // The callback replaces the shared set with whatever expanded items this bar reports, and
        // the next render passes that set to all four bars.
        builder.AddComponentParameter(60, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, value => { _isExpanded = value; }));
        // Two PanelBarBinding children are used: the first supplies only the header template and
        // the second only the content template. Neither template reads the context object, which
        // is the bound integer.
        builder.AddAttribute(61, "PanelBarBindings", (RenderFragment)(bindings =>
        {
            bindings.OpenComponent<PanelBarBinding>(62);
            bindings.AddAttribute(63, "HeaderTemplate", (RenderFragment<object>)(context => header =>
            {
                header.OpenElement(64, "div");
                header.AddAttribute(65, "class", "line-standard");
                header.AddAttribute(66, ScopeAttribute);
                header.OpenElement(67, "div");
                header.AddAttribute(68, "class", "text-line-title");
                header.AddAttribute(69, ScopeAttribute);
                header.AddContent(70, L("Contact Information"));
                header.CloseElement();
                header.CloseElement();
            }));
            bindings.CloseComponent();
            bindings.AddMarkupContent(71, "\n                ");
            bindings.OpenComponent<PanelBarBinding>(72);
            bindings.AddAttribute(73, "ContentTemplate", (RenderFragment<object>)(context => content =>
            {
                // Each contact row nests the label and value in their own div, so the optional
                // icon after it is a sibling of that div.
                content.OpenElement(74, "div");
                content.AddAttribute(75, "class", "standard-listview-item container-list-labels xlarge-line-height");
                content.AddAttribute(76, ScopeAttribute);

                content.OpenElement(77, "div");
                content.AddAttribute(78, "class", "container-label");
                content.AddAttribute(79, ScopeAttribute);
                content.OpenElement(80, "div");
                content.AddAttribute(81, "class", "container-label flex-grow-maximum");
                content.AddAttribute(82, ScopeAttribute);
                content.OpenElement(83, "div");
                content.AddAttribute(84, "class", "disabled-color");
                content.AddAttribute(85, ScopeAttribute);
                content.AddContent(86, L("Home"));
                content.AddMarkupContent(87, ":&nbsp;\n                                    ");
                content.CloseElement();
                content.AddMarkupContent(88, "\n                                    ");
                content.AddContent(89, _employeeDetail.HomePhone);
                content.CloseElement();
                // The phone icon appears only beside a non-empty number; the number text is added
                // unconditionally and renders nothing when null.
                if (!string.IsNullOrEmpty(_employeeDetail.HomePhone))
                {
                    content.OpenComponent<TelerikSvgIcon>(90);
                    content.AddComponentParameter(91, "Class", "flex-aligncenter");
                    content.AddAttribute(92, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(93, PhoneIconMarkup)));
                    content.CloseComponent();
                }
                content.CloseElement();
                content.AddMarkupContent(94, "\n                            ");

                content.OpenElement(95, "div");
                content.AddAttribute(96, "class", "container-label");
                content.AddAttribute(97, ScopeAttribute);
                content.OpenElement(98, "div");
                content.AddAttribute(99, "class", "container-label flex-grow-maximum");
                content.AddAttribute(100, ScopeAttribute);
                content.OpenElement(101, "div");
                content.AddAttribute(102, "class", "disabled-color");
                content.AddAttribute(103, ScopeAttribute);
                content.AddContent(104, L("Mobile"));
                content.AddMarkupContent(105, ":&nbsp;\n                                    ");
                content.CloseElement();
                content.AddMarkupContent(106, "\n                                    ");
                content.AddContent(107, _employeeDetail.MobilePhone);
                content.CloseElement();
                // Same rule as the home phone: the icon is added only for a non-empty mobile
                // number.
                if (!string.IsNullOrEmpty(_employeeDetail.MobilePhone))
                {
                    content.OpenComponent<TelerikSvgIcon>(108);
                    content.AddComponentParameter(109, "Class", "flex-aligncenter");
                    content.AddAttribute(110, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(111, PhoneIconMarkup)));
                    content.CloseComponent();
                }
                content.CloseElement();
                content.AddMarkupContent(112, "\n                            ");

                content.OpenElement(113, "div");
                content.AddAttribute(114, "class", "container-label");
                content.AddAttribute(115, ScopeAttribute);
                content.OpenElement(116, "div");
                content.AddAttribute(117, "class", "container-label flex-grow-maximum");
                content.AddAttribute(118, ScopeAttribute);
                content.OpenElement(119, "div");
                content.AddAttribute(120, "class", "disabled-color");
                content.AddAttribute(121, ScopeAttribute);
                content.AddContent(122, L("Email"));
                content.AddMarkupContent(123, ":&nbsp;\n                                    ");
                content.CloseElement();
                content.AddMarkupContent(124, "\n                                    ");
                content.AddContent(125, _employeeDetail.Email);
                content.CloseElement();
                // Email uses the library's envelope icon at size xl, wrapped in an email-icon div,
                // instead of the inline phone markup.
                if (!string.IsNullOrEmpty(_employeeDetail.Email))
                {
                    content.OpenElement(126, "div");
                    content.AddAttribute(127, "class", "email-icon");
                    content.AddAttribute(128, ScopeAttribute);
                    content.OpenComponent<TelerikSvgIcon>(129);
                    content.AddComponentParameter(130, "Icon", Telerik.SvgIcons.SvgIcon.Envelop);
                    content.AddComponentParameter(131, "Size", "xl");
                    content.CloseComponent();
                    content.CloseElement();
                }
                content.CloseElement();
                content.CloseElement();
            }));
            bindings.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    // Address section, always rendered; its fields are plain label/value rows with no conditional
    // parts.
    builder.OpenElement(132, "div");
    builder.AddAttribute(133, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
    builder.AddAttribute(134, ScopeAttribute);
    builder.OpenComponent<TelerikPanelBar>(135);
    builder.AddComponentParameter(136, "Class", "no-selection-panelbar full-width");
    // Item 1 keys the address section in _isExpanded.
    builder.AddComponentParameter(137, "Data", new List<object> { 1 });
    builder.AddComponentParameter(138, "ExpandedItems", _isExpanded);
    builder.AddComponentParameter(139, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, value => { _isExpanded = value; }));
    builder.AddAttribute(140, "PanelBarBindings", (RenderFragment)(bindings =>
    {
        bindings.OpenComponent<PanelBarBinding>(141);
        bindings.AddAttribute(142, "HeaderTemplate", (RenderFragment<object>)(context => header =>
        {
            header.OpenElement(143, "div");
            header.AddAttribute(144, "class", "line-standard");
            header.AddAttribute(145, ScopeAttribute);
            header.OpenElement(146, "div");
            header.AddAttribute(147, "class", "text-line-title");
            header.AddAttribute(148, ScopeAttribute);
            header.AddContent(149, L("Address Information"));
            header.CloseElement();
            header.CloseElement();
        }));
        bindings.CloseComponent();
        bindings.AddMarkupContent(150, "\n            ");
        bindings.OpenComponent<PanelBarBinding>(151);
        bindings.AddAttribute(152, "ContentTemplate", (RenderFragment<object>)(context => content =>
        {
            content.OpenElement(153, "div");
            content.AddAttribute(154, "class", "standard-listview-item container-list-labels xlarge-line-height");
            content.AddAttribute(155, ScopeAttribute);

            content.OpenElement(156, "div");
            content.AddAttribute(157, "class", "container-label");
            content.AddAttribute(158, ScopeAttribute);
            content.OpenElement(159, "div");
            content.AddAttribute(160, "class", "disabled-color");
            content.AddAttribute(161, ScopeAttribute);
            content.AddContent(162, L("Address"));
            // Only "Address" goes through L. The " 1:" and " 2:" suffixes are fixed markup, so one
            // translation serves both lines.
            content.AddMarkupContent(163, " 1:&nbsp;\n                            ");
            content.CloseElement();
            content.AddMarkupContent(164, "\n                            ");
            content.AddContent(165, _employeeDetail.Address1);
            content.CloseElement();
            content.AddMarkupContent(166, "\n                        ");

            content.OpenElement(167, "div");
            content.AddAttribute(168, "class", "container-label");
            content.AddAttribute(169, ScopeAttribute);
            content.OpenElement(170, "div");
            content.AddAttribute(171, "class", "disabled-color");
            content.AddAttribute(172, ScopeAttribute);
            content.AddContent(173, L("Address"));
            content.AddMarkupContent(174, " 2:&nbsp;\n                            ");
            content.CloseElement();
            content.AddMarkupContent(175, "\n                            ");
            content.AddContent(176, _employeeDetail.Address2);
            content.CloseElement();
            content.AddMarkupContent(177, "\n                        ");

            content.OpenElement(178, "div");
            content.AddAttribute(179, "class", "container-label");
            content.AddAttribute(180, ScopeAttribute);
            content.OpenElement(181, "div");
            content.AddAttribute(182, "class", "disabled-color");
            content.AddAttribute(183, ScopeAttribute);
            content.AddContent(184, L("City"));
            content.AddMarkupContent(185, ":&nbsp;\n                            ");
            content.CloseElement();
            content.AddMarkupContent(186, "\n                            ");
            content.AddContent(187, _employeeDetail.City);
            content.CloseElement();
            content.AddMarkupContent(188, "\n                        ");

            content.OpenElement(189, "div");
            content.AddAttribute(190, "class", "container-label");
            content.AddAttribute(191, ScopeAttribute);
            content.OpenElement(192, "div");
            content.AddAttribute(193, "class", "disabled-color");
            content.AddAttribute(194, ScopeAttribute);
            content.AddContent(195, L("State"));
            content.AddMarkupContent(196, ":&nbsp;\n                            ");
            content.CloseElement();
            content.AddMarkupContent(197, "\n                            ");
            content.AddContent(198, _employeeDetail.State);
            content.CloseElement();
            content.AddMarkupContent(199, "\n                        ");

            content.OpenElement(200, "div");
            content.AddAttribute(201, "class", "container-label");
            content.AddAttribute(202, ScopeAttribute);
            content.OpenElement(203, "div");
            content.AddAttribute(204, "class", "disabled-color");
            content.AddAttribute(205, ScopeAttribute);
            content.AddContent(206, L("Zip"));
            content.AddMarkupContent(207, ":&nbsp;\n                            ");
            content.CloseElement();
            content.AddMarkupContent(208, "\n                            ");
            content.AddContent(209, _employeeDetail.Zip);
            content.CloseElement();
            content.CloseElement();
        }));
        bindings.CloseComponent();
    }));
    builder.CloseComponent();
    builder.CloseElement();
    builder.AddMarkupContent(210, "\n\n");

    builder.OpenElement(211, "div");
    builder.AddAttribute(212, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
    builder.AddAttribute(213, ScopeAttribute);
    builder.OpenComponent<TelerikPanelBar>(214);
    builder.AddComponentParameter(215, "Class", "no-selection-panelbar full-width");
    // Item 2 keys the additional-information section in _isExpanded.
    builder.AddComponentParameter(216, "Data", new List<object> { 2 });
    builder.AddComponentParameter(217, "ExpandedItems", _isExpanded);
    builder.AddComponentParameter(218, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, value => { _isExpanded = value; }));
    builder.AddAttribute(219, "PanelBarBindings", (RenderFragment)(bindings =>
    {
        bindings.OpenComponent<PanelBarBinding>(220);
        bindings.AddAttribute(221, "HeaderTemplate", (RenderFragment<object>)(context => header =>
        {
            header.OpenElement(222, "div");
            header.AddAttribute(223, "class", "line-standard");
            header.AddAttribute(224, ScopeAttribute);
            header.OpenElement(225, "div");
            header.AddAttribute(226, "class", "text-line-title");
            header.AddAttribute(227, ScopeAttribute);
            header.AddContent(228, L("Additional Information"));
            header.CloseElement();
            header.CloseElement();
        }));
        bindings.CloseComponent();
        bindings.AddMarkupContent(229, "\n            ");
        bindings.OpenComponent<PanelBarBinding>(230);
        bindings.AddAttribute(231, "ContentTemplate", (RenderFragment<object>)(context => content =>
        {
            content.OpenElement(232, "div");
            content.AddAttribute(233, "class", "standard-listview-item container-list-labels xlarge-line-height");
            content.AddAttribute(234, ScopeAttribute);

            content.OpenElement(235, "div");
            content.AddAttribute(236, "class", "container-label");
            content.AddAttribute(237, ScopeAttribute);
            content.OpenElement(238, "div");
            content.AddAttribute(239, "class", "disabled-color");
            content.AddAttribute(240, ScopeAttribute);
            content.AddContent(241, L("Hire date"));
            content.AddMarkupContent(242, ":&nbsp;\n                            ");
            content.CloseElement();
            // Dates are stored as strings and parsed on every render with DateTime.Parse under the
            // current culture, then shown in that culture's short date format. An empty or null
            // value skips the date, while text Parse can't read throws FormatException during
            // rendering.
            if (!string.IsNullOrEmpty(_employeeDetail.HireDate))
            {
                content.AddContent(243, DateTime.Parse(_employeeDetail.HireDate).ToShortDateString());
            }
            content.CloseElement();
            content.AddMarkupContent(244, "\n                        ");

            content.OpenElement(245, "div");
            content.AddAttribute(246, "class", "container-label");
            content.AddAttribute(247, ScopeAttribute);
            content.OpenElement(248, "div");
            content.AddAttribute(249, "class", "disabled-color");
            content.AddAttribute(250, ScopeAttribute);
            content.AddContent(251, L("Birth date"));
            content.AddMarkupContent(252, ":&nbsp;\n                            ");
            content.CloseElement();
            // Same parse-and-format path and empty check as the hire date.
            if (!string.IsNullOrEmpty(_employeeDetail.BirthDate))
            {
                content.AddContent(253, DateTime.Parse(_employeeDetail.BirthDate).ToShortDateString());
            }
            content.CloseElement();
            content.AddMarkupContent(254, "\n                        ");

            content.OpenElement(255, "div");
            content.AddAttribute(256, "class", "container-label");
            content.AddAttribute(257, ScopeAttribute);
            content.OpenElement(258, "div");
            content.AddAttribute(259, "class", "disabled-color");
            content.AddAttribute(260, ScopeAttribute);
            content.AddContent(261, L("Language"));
            content.AddMarkupContent(262, ":&nbsp;\n                            ");
            content.CloseElement();
            // LanguageId 0 shows English, 1 shows Spanish and 2 shows French; any other value
            // leaves the language blank after its label.
            if (_employeeDetail.LanguageId == 0)
            {
                content.AddContent(263, L("English"));
            }
            else if (_employeeDetail.LanguageId == 1)
            {
                content.AddContent(264, L("Spanish"));
            }
            else if (_employeeDetail.LanguageId == 2)
            {
                content.AddContent(265, L("French"));
            }
            content.CloseElement();
            content.CloseElement();
        }));
        bindings.CloseComponent();
    }));
    builder.CloseComponent();
    builder.CloseElement();
    builder.AddMarkupContent(266, "\n\n");

    builder.OpenElement(267, "div");
    builder.AddAttribute(268, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
    builder.AddAttribute(269, ScopeAttribute);
    builder.OpenComponent<TelerikPanelBar>(270);
    builder.AddComponentParameter(271, "Class", "no-selection-panelbar full-width");
    // Item 3 keys the keytab section in _isExpanded.
    builder.AddComponentParameter(272, "Data", new List<object> { 3 });
    builder.AddComponentParameter(273, "ExpandedItems", _isExpanded);
    builder.AddComponentParameter(274, "ExpandedItemsChanged", EventCallback.Factory.Create<IEnumerable<object>>(this, value => { _isExpanded = value; }));
    builder.AddAttribute(275, "PanelBarBindings", (RenderFragment)(bindings =>
    {
        bindings.OpenComponent<PanelBarBinding>(276);
        bindings.AddAttribute(277, "HeaderTemplate", (RenderFragment<object>)(context => header =>
        {
            header.OpenElement(278, "div");
            header.AddAttribute(279, "class", "line-standard");
            header.AddAttribute(280, ScopeAttribute);
            header.OpenElement(281, "div");
            header.AddAttribute(282, "class", "text-line-title");
            header.AddAttribute(283, ScopeAttribute);
            header.AddContent(284, L("Keytab Information"));
            header.CloseElement();
            header.CloseElement();
        }));
        bindings.CloseComponent();
        bindings.AddMarkupContent(285, "\n            ");
        bindings.OpenComponent<PanelBarBinding>(286);
        bindings.AddAttribute(287, "ContentTemplate", (RenderFragment<object>)(context => content =>
        {
            content.OpenElement(288, "div");
            content.AddAttribute(289, "class", "standard-listview-item container-list-labels xlarge-line-height");
            content.AddAttribute(290, ScopeAttribute);

            content.OpenElement(291, "div");
            content.AddAttribute(292, "class", "container-label");
            content.AddAttribute(293, ScopeAttribute);
            content.OpenElement(294, "div");
            content.AddAttribute(295, "class", "disabled-color");
            content.AddAttribute(296, ScopeAttribute);
            content.AddContent(297, L("Keytabs"));
            content.AddMarkupContent(298, ":&nbsp;\n                            ");
            content.CloseElement();
            content.AddMarkupContent(299, "\n                            ");
            // Count line: for example, three keytabs render as 3, then a space and a non-breaking
            // space, then the localized word for assigned. With no keytabs it reads 0.
            content.AddContent(300, _keytabs.Count);
            content.AddContent(301, " \u00A0");
            content.AddContent(302, L("assigned"));
            content.CloseElement();

            // One row per keytab, in the order FetchKeytabsForEmployee returned them.
            foreach (Keytab keytab in _keytabs)
            {
                content.OpenElement(303, "div");
                content.AddAttribute(304, "class", "container-label default-margin-left");
                content.AddAttribute(305, ScopeAttribute);
                // The name is shown only if OnInitialized cached one for this GUID; otherwise the
                // row shows just the spacing and the issue time.
                if (_costCodeNames.ContainsKey(keytab.CostCodeGuid))
                {
                    content.AddContent(306, _costCodeNames[keytab.CostCodeGuid]);
                }
                content.AddMarkupContent(307, "                                &nbsp;\n                                ");
                content.OpenElement(308, "div");
                content.AddAttribute(309, "class", "disabled-color default-margin-left");
                content.AddAttribute(310, ScopeAttribute);
                // The time part uses the current culture's AM/PM designator and keeps a trailing
                // space so the day part can be appended; an issue at 14:05 gives "2:05 PM ".
                string issuedTime = keytab.Issued.ToString("h:mm tt ");
                // Only the date part is compared with DateTime.Today. Something issued at 14:05
                // today reads "2:05 PM Today" (localized), while any other day reads the time, the
                // localized "on" and an abbreviated month, day and year.
                string issuedDay = keytab.Issued.Date == DateTime.Today
                    ? L("Today")
                    : L("on") + " " + keytab.Issued.Date.ToString("MMM d, yyyy");
                content.AddContent(311, issuedTime + issuedDay);
                content.CloseElement();
                content.CloseElement();
            }
            content.CloseElement();
        }));
        bindings.CloseComponent();
    }));
    builder.CloseComponent();
    builder.CloseElement();
}

/// <summary>
/// Loads everything synchronously before the first render. When FetchEmployee returns null, the
/// keytab and cost code lookups are skipped and the default empty record and list stay in place,
/// but the panels are still set to expanded.
/// </summary>
protected override void OnInitialized()
{
    var result = _nativeDataService.FetchEmployee(EmployeeGuid);
    if (result != null)
    {
        _employeeDetail = result;
        _keytabs = _nativeDataService.FetchKeytabsForEmployee(EmployeeGuid);
        // A GUID already in the cache is skipped, so several keytabs sharing a cost code cause one
        // FetchCostCode call. A null result adds no entry, so that GUID is fetched again for each
        // later keytab that uses it.
        foreach (Keytab keytab in _keytabs)
        {
            if (!_costCodeNames.ContainsKey(keytab.CostCodeGuid))
            {
                CostCodeDetail? costCode = _nativeDataService.FetchCostCode(keytab.CostCodeGuid);
                if (costCode != null)
                {
                    // The name is resolved here with the language preference as it stands at load
                    // time. A later change to the preference doesn't update names already cached
                    // for this page instance.
                    _costCodeNames.Add(keytab.CostCodeGuid, GetCostCodeName(costCode));
                }
            }
        }
    }

    // All four section keys are added, so every panel starts expanded. The contact key is present
    // even when that section isn't rendered.
    _isExpanded = new List<object>
    {
        0,1,2,3
    };

    // Requests a render once the fields above have been filled.
    StateHasChanged();
}

/// <summary>
/// Picks a cost code name by the employee-language preference: 1 takes FrenchName, 2 takes
/// SpanishName, and any other value takes Description. Each case falls back to Description and then
/// to an empty string, so the result is never null; for example, preference 2 with no SpanishName
/// returns the Description.
/// </summary>
public string GetCostCodeName(CostCodeDetail costCode)
{
    switch (_appPrefsService.EmployeeLanguage)
    {
        case 1:
            return costCode.FrenchName ?? costCode.Description ?? string.Empty;
        case 2:
            return costCode.SpanishName ?? costCode.Description ?? string.Empty;
        default:
            return costCode.Description ?? costCode.Description ?? string.Empty;
    }
}

/// <summary>
/// Localization helper used for every visible label; any extra arguments are forwarded to Localize
/// unchanged.
/// </summary>
private string L(string s, params object[] args)
{
    return _localizationService.Localize(s, args);
}
}
