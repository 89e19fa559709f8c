/*
 * Renders a read-only detail page for one piece of equipment, routed by its GUID. On
 * initialization it loads the equipment record and, if the record names a location, that location
 * too, keeping both in fields for the render pass. BuildRenderTree draws a back-navigation bar and
 * a list of labelled rows, including name, IDs, rate, location and type, followed by a comments
 * block. Each row is built through BuildLabelRow, and every visible string label passes through
 * the localization service.
 */
using System;
using System.ComponentModel;
using Fabric.Blazor.UI.Models;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Model.EventArguments;
using Fabric.Services;
using Fabric.Services.Exceptions;
using Fabric.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Microsoft.AspNetCore.Components.Forms;
using Fabric.Blazor.UI.Models.Dialogs;
using Fabric.Model.Interfaces;
using Fabric.Model.Enums;
using Fabric.ViewModels.Utils;

namespace Fabric.Blazor.UI.Pages.Manage.Equipment;

[Route("/manage/equipment-details/{EquipmentId:guid}")]
public class EquipmentDetails : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute on every element so that scoped stylesheet rules match this
    /// component's markup.
    /// </summary>
    private const string ScopeAttribute = "b-yzkujzsmh4";

    // Parameters 
    [Parameter] public Guid EquipmentId { get; set; }

    // Injects
    [Inject] private IAppPrefsService AppPrefsService { get; set; }
    [Inject] private INativeDataService _nativeDataService { get; set; }
    [Inject] private ILocalizationService _localizationService { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }

    // Members
    private EquipmentDetail _equipmentDetails = new();
    private LocationDetail _locationDetail;

    protected override void OnInitialized()
    {
        // If this returns null, _equipmentDetails keeps its empty new instance, so the page still
        // renders with blank fields.
        var retVal = _nativeDataService.FetchEquipment(EquipmentId);

        if (retVal is not null)
        {
            _equipmentDetails = retVal;

            // A location is fetched only when the equipment has a location GUID; otherwise
            // _locationDetail stays null and the Location row shows no value.
            if (_equipmentDetails.LocationGuid.HasValue)
            {
                _locationDetail = _nativeDataService.FetchLocation(_equipmentDetails.LocationGuid.Value);
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Navigation bar with a back button
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Equipment Details"));
        builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, async () =>
        {
            // Goes back through browser history rather than to a fixed route, so the user returns
            // to whichever page opened this one.
            await JSRuntime.InvokeVoidAsync("history.back");
        }));
        builder.AddComponentParameter(3, "Mode", NavigationBar.Modes.Back);
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "standard-listview-item single-line xlarge-line-height default-margin-top");
        builder.AddAttribute(6, ScopeAttribute);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "container-list-labels");
        builder.AddAttribute(9, ScopeAttribute);

        var locationName = _locationDetail is not null
            ? StringFormatting.FormatLocationName(_locationDetail.Name, _locationDetail.Number, AppPrefsService)
            : null;

        BuildLabelRow(builder, 10, L("Name"), _equipmentDetails.Name);
        BuildLabelRow(builder, 11, L("ID"), _equipmentDetails.Number);
        BuildLabelRow(builder, 12, L("Additional ID"), _equipmentDetails.AdditionalId);
        // A null rate becomes 0 and shows as "$0.00". A rate of 12.5 shows as "$12.50", and the
        // decimal separator follows the current culture.
        BuildLabelRow(builder, 13, L("Rate"), "$" + string.Format("{0:F2}", _equipmentDetails.Rate.GetValueOrDefault()));
        BuildLabelRow(builder, 14, L("Description"), _equipmentDetails.Description);
        BuildLabelRow(builder, 15, L("Location"), locationName);
        BuildLabelRow(builder, 16, L("Type"), _equipmentDetails.Type?.Name);

        // Comments
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "disabled-color");
        builder.AddAttribute(19, ScopeAttribute);
        builder.AddContent(20, L("Comments"));
        builder.AddMarkupContent(21, ":&nbsp;");
        builder.CloseElement();

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "disabled-color comments-frame");
        builder.AddAttribute(24, ScopeAttribute);
        builder.AddContent(25, _equipmentDetails.Comments);
        builder.CloseElement();

        // Closes the container-list-labels div, then the outer list-item div opened at sequence 4.
        builder.CloseElement();
        builder.CloseElement();
    }

    private static void BuildLabelRow(RenderTreeBuilder builder, int sequence, string label, object value)
    {
        // A region gives the row its own sequence-number space, so the inner numbers 0–8 can
        // repeat on every call without clashing. Each caller must still pass a distinct, constant
        // outer sequence, here 10 through 16.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container-label");
        builder.AddAttribute(2, ScopeAttribute);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "disabled-color");
        builder.AddAttribute(5, ScopeAttribute);
        builder.AddContent(6, label);
        builder.AddMarkupContent(7, ":&nbsp;");
        builder.CloseElement();
        // The value is added after the label div inside the same row, so null values render as an
        // empty value beside the label.
        builder.AddContent(8, value);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private string L(string s, params object[] args)
    {
            
        // Forwards the text key and any format arguments to the localization service.
        return _localizationService.Localize(s, args);
    }
}
