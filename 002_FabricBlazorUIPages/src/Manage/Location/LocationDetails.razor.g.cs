#pragma warning disable 1591

namespace Fabric.Blazor.UI.Pages.Manage.Location
{
    #line default
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
#nullable restore
#line 1 "Fabric.Blazor.UI/_Imports.razor"
using System.Net.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.AspNetCore.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.AspNetCore.Components.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.AspNetCore.Components.Routing;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.AspNetCore.Components.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.AspNetCore.Components.Web.Virtualization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.JSInterop;

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "Fabric.Blazor.UI/_Imports.razor"
using Telerik.Blazor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "Fabric.Blazor.UI/_Imports.razor"
using Telerik.Blazor.Components;

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "Fabric.Blazor.UI/_Imports.razor"
using Telerik.Blazor.Components.Editor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 13 "Fabric.Blazor.UI/_Imports.razor"
using Telerik.Blazor.Navigation;

#line default
#line hidden
#nullable disable
#nullable restore
#line 14 "Fabric.Blazor.UI/_Imports.razor"
using Telerik.Blazor.Utils;

#line default
#line hidden
#nullable disable
#nullable restore
#line 15 "Fabric.Blazor.UI/_Imports.razor"
using System.ComponentModel.DataAnnotations;

#line default
#line hidden
#nullable disable
#nullable restore
#line 16 "Fabric.Blazor.UI/_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 17 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.Maui.Devices;

#line default
#line hidden
#nullable disable
#nullable restore
#line 18 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.Maui.Controls;

#line default
#line hidden
#nullable disable
#nullable restore
#line 19 "Fabric.Blazor.UI/_Imports.razor"
using Microsoft.Maui.Storage;

#line default
#line hidden
#nullable disable
#nullable restore
#line 20 "Fabric.Blazor.UI/_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 21 "Fabric.Blazor.UI/_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 22 "Fabric.Blazor.UI/_Imports.razor"
using static Fabric.Blazor.UI.Shared.NavigationBar;

#line default
#line hidden
#nullable disable
    using Fabric.Model.DataObjects;
    using Fabric.Services;
    using Fabric.Services.Data.TimeRecord;
    using Fabric.Services.Data.Timesheet;
    using Fabric.Services.Data.UserSession;
    using Fabric.Services.Interfaces;
    using Fabric.Services.LoaderService;
    [Microsoft.AspNetCore.Components.RouteAttribute("/locationdetails")]
    [Microsoft.AspNetCore.Components.RouteAttribute("/manage/location-details/{LocationGuid:guid}")]
    public partial class LocationDetails : Microsoft.AspNetCore.Components.ComponentBase
    {
        public const string _directionNotAvailError = "Unable to determine current position, directions not available";
        public const string _positionNotAvailError = "Unable to determine current position, the location's position has not been changed";

        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Fabric.Blazor.UI.Shared.NavigationBar>(0);
            __builder.AddComponentParameter(1, "Title", (object)(
#nullable restore
#line 40 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
              L("Location Details")

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(2, "Mode", (object)(
#nullable restore
#line 41 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                     Modes.Back

#line default
#line hidden
#nullable disable
            ));
            __builder.AddComponentParameter(3, "OnClose", (Microsoft.AspNetCore.Components.EventCallback)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, async () =>
#nullable restore
#line 42 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                              {
                await JSRuntime.InvokeVoidAsync("history.back");
            })));
            __builder.CloseComponent();
            __builder.AddMarkupContent(4, "\n\n");
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikCard>(5);
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Telerik.Blazor.Components.CardHeader>(7);
                __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(9, "div");
                    __builder3.AddAttribute(10, "class", "standard-listview-item container-list-labels xlarge-line-height");
                    __builder3.AddAttribute(11, "b-ldxka7be9x");
                    __builder3.OpenElement(12, "div");
                    __builder3.AddAttribute(13, "class", "container-label");
                    __builder3.AddAttribute(14, "b-ldxka7be9x");
                    __builder3.OpenElement(15, "div");
                    __builder3.AddAttribute(16, "class", "disabled-color");
                    __builder3.AddAttribute(17, "b-ldxka7be9x");
                    __builder3.AddContent(18, 
#nullable restore
#line 48 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                       L("Name")

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(19, ":\u00A0");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(20, "\n                ");
                    __builder3.OpenElement(21, "span");
                    __builder3.AddAttribute(22, "b-ldxka7be9x");
                    __builder3.AddContent(23, 
#nullable restore
#line 51 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                              _locationDetails.Name

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(24, "\n\n            ");
                    __builder3.OpenElement(25, "div");
                    __builder3.AddAttribute(26, "class", "container-label");
                    __builder3.AddAttribute(27, "b-ldxka7be9x");
                    __builder3.OpenElement(28, "div");
                    __builder3.AddAttribute(29, "class", "disabled-color");
                    __builder3.AddAttribute(30, "b-ldxka7be9x");
                    __builder3.AddContent(31, 
#nullable restore
#line 55 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("ID")

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(32, ":\u00A0");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(33, "\n                ");
                    __builder3.OpenElement(34, "span");
                    __builder3.AddAttribute(35, "b-ldxka7be9x");
                    __builder3.AddContent(36, 
#nullable restore
#line 58 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                              _locationDetails.Number

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(37, "\n\n            ");
                    __builder3.OpenElement(38, "div");
                    __builder3.AddAttribute(39, "class", "container-label");
                    __builder3.AddAttribute(40, "b-ldxka7be9x");
                    __builder3.OpenElement(41, "div");
                    __builder3.AddAttribute(42, "class", "disabled-color");
                    __builder3.AddAttribute(43, "b-ldxka7be9x");
                    __builder3.AddContent(44, 
#nullable restore
#line 62 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("Address")

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(45, " 1:\u00A0");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(46, "\n                ");
                    __builder3.OpenElement(47, "span");
                    __builder3.AddAttribute(48, "b-ldxka7be9x");
                    __builder3.AddContent(49, 
#nullable restore
#line 65 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                              _locationDetails.Address1

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(50, "\n\n            ");
                    __builder3.OpenElement(51, "div");
                    __builder3.AddAttribute(52, "class", "container-label");
                    __builder3.AddAttribute(53, "b-ldxka7be9x");
                    __builder3.OpenElement(54, "div");
                    __builder3.AddAttribute(55, "class", "disabled-color");
                    __builder3.AddAttribute(56, "b-ldxka7be9x");
                    __builder3.AddContent(57, 
#nullable restore
#line 69 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("City")

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(58, ":\u00A0");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(59, "\n                ");
                    __builder3.OpenElement(60, "span");
                    __builder3.AddAttribute(61, "b-ldxka7be9x");
                    __builder3.AddContent(62, 
#nullable restore
#line 72 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                              _locationDetails.City

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(63, "\n\n            ");
                    __builder3.OpenElement(64, "div");
                    __builder3.AddAttribute(65, "class", "container-label");
                    __builder3.AddAttribute(66, "b-ldxka7be9x");
                    __builder3.OpenElement(67, "div");
                    __builder3.AddAttribute(68, "class", "disabled-color");
                    __builder3.AddAttribute(69, "b-ldxka7be9x");
                    __builder3.AddContent(70, 
#nullable restore
#line 76 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("State")

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(71, ":\u00A0");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(72, "\n                ");
                    __builder3.OpenElement(73, "span");
                    __builder3.AddAttribute(74, "b-ldxka7be9x");
                    __builder3.AddContent(75, 
#nullable restore
#line 79 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                              _locationDetails.State

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(76, "\n\n            ");
                    __builder3.OpenElement(77, "div");
                    __builder3.AddAttribute(78, "class", "container-label");
                    __builder3.AddAttribute(79, "b-ldxka7be9x");
                    __builder3.OpenElement(80, "div");
                    __builder3.AddAttribute(81, "class", "disabled-color");
                    __builder3.AddAttribute(82, "b-ldxka7be9x");
                    __builder3.AddContent(83, 
#nullable restore
#line 83 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("Zip")

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(84, ":\u00A0");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(85, "\n                ");
                    __builder3.OpenElement(86, "span");
                    __builder3.AddAttribute(87, "b-ldxka7be9x");
                    __builder3.AddContent(88, 
#nullable restore
#line 86 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                              _locationDetails.Zip

#line default
#line hidden
#nullable disable
                    );
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(89, "\n\n            ");
                    __builder3.OpenElement(90, "div");
                    __builder3.AddAttribute(91, "class", "container-label vertical-layout");
                    __builder3.AddAttribute(92, "b-ldxka7be9x");
                    __builder3.OpenElement(93, "div");
                    __builder3.AddAttribute(94, "class", "disabled-color");
                    __builder3.AddAttribute(95, "b-ldxka7be9x");
                    __builder3.AddContent(96, 
#nullable restore
#line 90 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("Comments")

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddContent(97, ":\u00A0");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(98, "\n                ");
                    __builder3.OpenElement(99, "div");
                    __builder3.AddAttribute(100, "b-ldxka7be9x");
                    __builder3.OpenComponent<Telerik.Blazor.Components.TelerikTextArea>(101);
                    __builder3.AddComponentParameter(102, "Id", "locationDetailsComment");
                    __builder3.AddComponentParameter(103, "Class", "fixed-textarea");
                    __builder3.AddComponentParameter(104, "readonly", true);
                    __builder3.AddComponentParameter(105, "Value", (
#nullable restore
#line 97 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                                                        _locationDetails.Comments

#line default
#line hidden
#nullable disable
                    ));
                    __builder3.AddComponentParameter(106, "ValueChanged", (Microsoft.AspNetCore.Components.EventCallback<string>)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => _locationDetails.Comments = __value, _locationDetails.Comments))));
                    __builder3.AddComponentParameter(107, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.String>>)(() => _locationDetails.Comments));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(108, "\n\n");
            __builder.OpenComponent<Fabric.Blazor.UI.Pages.Manage.Location.LocationDetailsContactInformation>(109);
            __builder.AddComponentParameter(110, "LocationDetails", 
#nullable restore
#line 103 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                         _locationDetails

#line default
#line hidden
#nullable disable
            );
            __builder.CloseComponent();
            __builder.AddMarkupContent(111, "\n\n");
            __builder.OpenComponent<Fabric.Blazor.UI.Pages.Manage.Location.LocationDetailsJobClockInformation>(112);
            __builder.AddComponentParameter(113, "JobClockDetails", 
#nullable restore
#line 104 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                        _jobClockDetail

#line default
#line hidden
#nullable disable
            );
            __builder.CloseComponent();
            __builder.AddMarkupContent(114, "\n\n");
            __builder.OpenElement(115, "div");
            __builder.AddAttribute(116, "class", "vertical-button-container");
            __builder.AddAttribute(117, "b-ldxka7be9x");
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikButton>(118);
            __builder.AddComponentParameter(119, "ThemeColor", "primary");
            __builder.AddComponentParameter(120, "Enabled", true);
            __builder.AddComponentParameter(121, "FillMode", "solid");
            __builder.AddComponentParameter(122, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 107 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                                                                                             _ => _isSetToHereDialogVisible = true

#line default
#line hidden
#nullable disable
            ));
            __builder.AddAttribute(123, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(124, 
#nullable restore
#line 108 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                           L("Set Position to Here")

#line default
#line hidden
#nullable disable
                );
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(125, "\n\n    ");
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikButton>(126);
            __builder.AddComponentParameter(127, "ThemeColor", "primary");
            __builder.AddComponentParameter(128, "Enabled", true);
            __builder.AddComponentParameter(129, "FillMode", "solid");
            __builder.AddComponentParameter(130, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OnSeeOnMapButtonClick()));
            __builder.AddAttribute(131, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(132, 
#nullable restore
#line 114 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                           L("See On Map")

#line default
#line hidden
#nullable disable
                );
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(133, "\n\n    ");
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikButton>(134);
            __builder.AddComponentParameter(135, "ThemeColor", "primary");
            __builder.AddComponentParameter(136, "Enabled", true);
            __builder.AddComponentParameter(137, "FillMode", "solid");
            __builder.AddComponentParameter(138, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OnDrivingDirectionButtonClick()));
            __builder.AddAttribute(139, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(140, 
#nullable restore
#line 123 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                           L("Driving Directions")

#line default
#line hidden
#nullable disable
                );
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(141, "\n\n\n");
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikDialog>(142);
            __builder.AddComponentParameter(143, "Width", "320px");
            __builder.AddComponentParameter(144, "ShowCloseButton", false);
            __builder.AddComponentParameter(145, "CloseOnOverlayClick", true);
            __builder.AddComponentParameter(146, "FocusedElementSelector", ".none");
            __builder.AddComponentParameter(147, "Visible", _isSetToHereDialogVisible);
            __builder.AddComponentParameter(148, "VisibleChanged", (Microsoft.AspNetCore.Components.EventCallback<System.Boolean>)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => _isSetToHereDialogVisible = __value, _isSetToHereDialogVisible))));
            __builder.AddAttribute(149, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(150, "h3");
                __builder2.AddAttribute(151, "b-ldxka7be9x");
                __builder2.AddContent(152, 
#nullable restore
#line 132 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                   L("Set Position to Here")

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
                __builder2.AddMarkupContent(153, "\n        ");
                __builder2.OpenElement(154, "div");
                __builder2.AddAttribute(155, "class", "dialog-content");
                __builder2.AddAttribute(156, "b-ldxka7be9x");
                __builder2.AddContent(157, 
#nullable restore
#line 133 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                      L("Do you want to set this location's position to your current position?")

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
                __builder2.AddMarkupContent(158, "\n        ");
                __builder2.OpenElement(159, "div");
                __builder2.AddAttribute(160, "class", "dialog-action-button-row");
                __builder2.AddAttribute(161, "b-ldxka7be9x");
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikButton>(162);
                __builder2.AddComponentParameter(163, "ThemeColor", "light");
                __builder2.AddComponentParameter(164, "FillMode", "solid");
                __builder2.AddComponentParameter(165, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 135 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                                                                               _ => _isSetToHereDialogVisible = false

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddAttribute(166, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(167, 
#nullable restore
#line 136 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("No")

#line default
#line hidden
#nullable disable
                    );
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(168, "\n            ");
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikButton>(169);
                __builder2.AddComponentParameter(170, "ThemeColor", "primary");
                __builder2.AddComponentParameter(171, "FillMode", "solid");
                __builder2.AddComponentParameter(172, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, SetPositionToHere));
                __builder2.AddAttribute(173, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(174, 
#nullable restore
#line 137 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                       L("Yes")

#line default
#line hidden
#nullable disable
                    );
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(175, "\n\n");
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikDialog>(176);
            __builder.AddComponentParameter(177, "Width", "320px");
            __builder.AddComponentParameter(178, "ShowCloseButton", false);
            __builder.AddComponentParameter(179, "CloseOnOverlayClick", true);
            __builder.AddComponentParameter(180, "FocusedElementSelector", ".none");
            __builder.AddComponentParameter(181, "Visible", _isPositionServiceDialogVisible);
            __builder.AddComponentParameter(182, "VisibleChanged", (Microsoft.AspNetCore.Components.EventCallback<System.Boolean>)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => _isPositionServiceDialogVisible = __value, _isPositionServiceDialogVisible))));
            __builder.AddAttribute(183, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(184, "div");
                __builder2.AddAttribute(185, "class", "dialog-content");
                __builder2.AddAttribute(186, "b-ldxka7be9x");
                __builder2.AddContent(187, 
#nullable restore
#line 145 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                              L(_positionServiceDialogMessage)

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseElement();
                __builder2.AddMarkupContent(188, "\n        ");
                __builder2.OpenElement(189, "div");
                __builder2.AddAttribute(190, "class", "dialog-action-button-row");
                __builder2.AddAttribute(191, "b-ldxka7be9x");
                __builder2.OpenComponent<Telerik.Blazor.Components.TelerikButton>(192);
                __builder2.AddComponentParameter(193, "ThemeColor", "light");
                __builder2.AddComponentParameter(194, "FillMode", "solid");
                __builder2.AddComponentParameter(195, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 147 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                                                                                 _ => _isPositionServiceDialogVisible = false

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddAttribute(196, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(197, 
#nullable restore
#line 148 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
                                     L("OK")

#line default
#line hidden
#nullable disable
                    );
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
#nullable restore
#line 157 "Fabric.Blazor.UI/Pages/Manage/Location/LocationDetails.razor"
       
    [Parameter]
    public Guid LocationGuid { get; set; }

    [Inject]
    private NavigationManager Navigation { get; set; }

    [Inject]
    private ITimeRecordRemoteDataProvider TimeRecordRemoteDataProvider { get; set; }

    [Inject]
    private ITimesheetRemoteDataProvider TimesheetRemoteDataProvider { get; set; }

    [Inject]
    private IUserPermissionService UserPermissionService { get; set; }

    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    [Inject]
    private IConnectivityService ConnectivityService { get; set; }

    [Inject]
    private INativeDataService NativeDataService { get; set; }

    [Inject]
    private IAnalyticsService AnalyticsService { get; set; }

    [Inject]
    private IPositionService PositionService { get; set; }

    [Inject]
    private IDateTimeService DateTimeService { get; set; }

    [Inject]
    private IAppPrefsService AppPrefsService { get; set; }

    [Inject]
    private ISessionService SessionService { get; set; }

    [CascadingParameter]
    private TelerikNotification NotificationService { get; set; }

    [CascadingParameter]
    public required IBlazorHostAccess HostAccess { get; set; }

    private bool _isSetToHereDialogVisible { get; set; }
    private bool _isPositionServiceDialogVisible { get; set; }
    public string _positionServiceDialogMessage { get; set; }

    [Inject]
    private ILoaderService LoaderService { get; set; }

    [Inject]
    private Microsoft.JSInterop.IJSRuntime JSRuntime { get; set; }
    private LocationDetail _locationDetails = new LocationDetail();
    private List<JobClockDetail> _jobClockDetail = new List<JobClockDetail>();

    protected override void OnInitialized()
    {
        base.OnInitialized();

        FetchLocationAndJobClocksData();
    }

    private void FetchLocationAndJobClocksData()
    {
        LocationDetail locationData = NativeDataService.FetchLocation(LocationGuid);

        if (locationData != null)
        {
            _locationDetails = locationData;
        }

        List<JobClockDetail> jobClockDataList = NativeDataService.FetchJobClocksByLocation(LocationGuid);
        if (jobClockDataList != null)
        {
            _jobClockDetail = jobClockDataList;
        }
    }

    private async Task OnSeeOnMapButtonClick()
    {
        await HostAccess.OpenDeviceMap(_locationDetails.Latitude.GetValueOrDefault(), _locationDetails.Longitude.GetValueOrDefault(), Microsoft.Maui.ApplicationModel.NavigationMode.None, _locationDetails.Name);
        StateHasChanged();
    }

    private async Task OnDrivingDirectionButtonClick()
    {
        if (PositionService.Position == null)
        {
            _positionServiceDialogMessage = _directionNotAvailError;
            _isPositionServiceDialogVisible = true;
            return;
        }

        await HostAccess.OpenDeviceMap(_locationDetails.Latitude.GetValueOrDefault(), _locationDetails.Longitude.GetValueOrDefault(), Microsoft.Maui.ApplicationModel.NavigationMode.Driving, "");
        StateHasChanged();
    }
    private void SetPositionToHere()
    {
        _isSetToHereDialogVisible = false;

        if (PositionService.Position == null)
        {
            _positionServiceDialogMessage = _positionNotAvailError;
            _isPositionServiceDialogVisible = true;
            return;
        }
    }
#line default
#line hidden
#nullable disable
        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }
    }
}
#pragma warning restore 1591
