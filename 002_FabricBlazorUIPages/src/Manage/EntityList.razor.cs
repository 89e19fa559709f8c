/*
 * Renders a management list page for one entity kind chosen by the integer in the route. The
 * render method switches on that kind, embeds the matching picker component, and adds an "add"
 * button that navigates to the creation page. For location, cost code and equipment, the button
 * appears only when the user has edit permission; employees and crews always get it. Each picker's
 * selection callback navigates to the chosen item's details page, and its close callback steps
 * back in browser history. An unknown kind renders a short error message instead.
 */
using System;
using System.Collections.Generic;
using Fabric.Blazor.UI.Pages.CostCodePicker;
using Fabric.Blazor.UI.Pages.EmployeePicker;
using Fabric.Blazor.UI.Pages.EquipmentPicker;
using Fabric.Blazor.UI.Pages.LocationPicker;
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Fabric.Services.Interfaces;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Manage;

/// <summary>
/// The int constraint means a non-integer route segment does not match this page at all.
/// </summary>
[Route("/manage/entity-list/{entityType:int}")]
public class EntityList : ComponentBase
{
    /// <summary>
    /// The type of entity to list. Must be an int value corresponding to the Fabric.Services.EntityKind enum.
    /// </summary>
    [Parameter]
    public EntityKind entityType { get; set; }

    [CascadingParameter] public IBlazorHostAccess HostAccess { get; set; }

    [Inject]
    private IUserPermissionService _userPermissionService { get; set; }
    
    [Inject]
    private IAppPrefsService _appPrefsService { get; set; }

    [Inject] private NavigationManager _navigationManager { get; set; }

    [Inject] private ILocalizationService _localizationService { get; set; }

    [Inject] private IJSRuntime JSRuntime { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each case uses its own block of sequence numbers (0–8, 10–17, 20–26, 30–36, 40–49, 50),
        // so the renderer's diff never pairs frames from one entity kind with frames from another.
        switch (entityType)
        {
            case EntityKind.Employee:
                // The outer div holds two siblings: the inner "entity-container" div with the
                // picker, and the button container that AddButton emits after the inner div
                // closes.
                builder.OpenElement(0, "div");
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "entity-container");
                builder.OpenComponent<EmployeePickerEmployees>(3);
                builder.AddComponentParameter(4, "MultiSelectEmployees", false);
                // With MultiSelectEmployees set to false, the picker still reports a list, and
                // HandleEmployeeSelected reads only its first entry.
                builder.AddComponentParameter(5, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEmployeeSelected));
                builder.AddComponentParameter(6, "ShowKeytabIcon", true);
                builder.AddComponentParameter(7, "OnClose", EventCallback.Factory.Create(this, Close));
                builder.CloseComponent();
                builder.CloseElement();
                // AddButton receives a single sequence number and opens a region at it, so its own
                // numbers 0–8 cannot collide with this branch's numbers.
                AddButton(builder, 8, "/manage/employee-details/add", "Add employee");
                builder.CloseElement();
                break;

            case EntityKind.Location:
                builder.OpenElement(10, "div");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "entity-container");
                builder.OpenComponent<LocationPickerLocations>(13);
                // Unlike the other pickers, the location picker reports one Guid, not a list, so
                // its handler takes a Guid directly.
                builder.AddComponentParameter(14, "OnSelected", EventCallback.Factory.Create<Guid>(this, HandleLocationSelected));
                builder.AddComponentParameter(15, "OnClose", EventCallback.Factory.Create(this, Close));
                builder.AddComponentParameter(16, "ShowJobClockIcon", true);
                builder.CloseComponent();
                builder.CloseElement();
                // The permission flag is read on every render, so the button appears or disappears
                // on the next render after the flag changes.
                if (_userPermissionService.CanEditLocation)
                {
                    AddButton(builder, 17, "/manage/location-details/add", "Add location");
                }
                builder.CloseElement();
                break;

            case EntityKind.CostCode:
                builder.OpenElement(20, "div");
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "entity-container");
                builder.OpenComponent<CostCodePickerCostCodes>(23);
                builder.AddComponentParameter(24, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleCostCodeSelected));
                builder.AddComponentParameter(25, "OnClose", EventCallback.Factory.Create(this, Close));
                builder.CloseComponent();
                builder.CloseElement();
                if (_userPermissionService.CanEditCostCode)
                {
                    AddButton(builder, 26, "/manage/costcode-details/add", "Add Cost Code");
                }
                builder.CloseElement();
                break;

            case EntityKind.Equipment:
                builder.OpenElement(30, "div");
                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "entity-container");
                builder.OpenComponent<EquipmentPickerEquipment>(33);
                builder.AddComponentParameter(34, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleEquipmentSelected));
                builder.AddComponentParameter(35, "OnClose", EventCallback.Factory.Create(this, Close));
                builder.CloseComponent();
                builder.CloseElement();
                if (_userPermissionService.CanEditEquipment)
                {
                    AddButton(builder, 36, "/manage/equipment-details/add", "Add Equipment");
                }
                builder.CloseElement();
                break;

            case EntityKind.Crew:
                builder.OpenElement(40, "div");
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "entity-container");
                builder.OpenComponent<EmployeePickerCrews>(43);
                builder.AddComponentParameter(44, "MultiSelectEmployees", false);
                builder.AddComponentParameter(45, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, HandleCrewSelected));
                builder.AddComponentParameter(46, "OnClose", EventCallback.Factory.Create(this, Close));
                builder.AddComponentParameter(47, "ShowDetails", true);
                builder.AddComponentParameter(48, "ShowCrewIcons", true);
                builder.CloseComponent();
                builder.CloseElement();
                AddButton(builder, 49, "/manage/crew-details/add", "Add Crew");
                builder.CloseElement();
                break;

            default:
                // Reached for any kind without a case here, including integers that match no
                // EntityKind member.
                builder.AddMarkupContent(50, "<p>Invalid entity type.</p>");
                break;
        }
    }

    /// <summary>
    /// Emits a full-width primary Telerik button in its own "button-container" div; the label is
    /// localized and then upper-cased, so "Add Crew" comes out as "ADD CREW" when the localizer
    /// returns it unchanged.
    /// </summary>
    private void AddButton(RenderTreeBuilder builder, int sequence, string url, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "button-container");
        builder.OpenComponent<TelerikButton>(2);
        builder.AddComponentParameter(3, "Class", "full-width");
        // The lambda captures this call's url, so each button keeps the target it was built with.
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => _navigationManager.NavigateTo(url)));
        builder.AddComponentParameter(5, "ThemeColor", "primary");
        builder.AddComponentParameter(6, "FillMode", "solid");
        // The child content is a RenderFragment with its own builder, so sequence 8 inside it is
        // separate from the button's numbers.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, L(text).ToUpper())));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Going back through browser history returns to whatever page opened the list, rather than to
    /// a fixed route.
    /// </summary>
    private async void Close()
    {
        await JSRuntime.InvokeVoidAsync("history.back");
    }

    private void HandleEmployeeSelected(List<Guid> selectedGuids)
    {
        // An empty selection leaves the user on the list instead of navigating.
        if (selectedGuids.Count == 0)
        {
            return;
        }

        // Only the first selected Guid is used, e.g. a list with one Guid g leads to
        // /manage/employee-details/g.
        _navigationManager.NavigateTo($"/manage/employee-details/{selectedGuids[0]}");

    }
    private void HandleLocationSelected(Guid selectedGuid)
    {
        // The Guid is written into the route in its default string form.
        _navigationManager.NavigateTo($"/manage/location-details/{selectedGuid}");

    }
    private void HandleCostCodeSelected(List<Guid> selectedGuids)
    {
        // Takes the first entry of the list to build the cost code details route.
        _navigationManager.NavigateTo($"/manage/costcode-details/{selectedGuids[0]}");
    }
    private void HandleEquipmentSelected(List<Guid> selectedGuids)
    {
        _navigationManager.NavigateTo($"/manage/equipment-details/{selectedGuids[0]}");
    }
    /// <summary>
    /// Crew selections lead to the crew details page, using the first Guid in the list.
    /// </summary>
    private void HandleCrewSelected(List<Guid> selectedGuids)
    {
        _navigationManager.NavigateTo($"/manage/crew-details/{selectedGuids[0]}");
    }

    // Location Groups
    private void HandleLocationGroupSelected(List<Guid> selectedGuids)
    {
        // The group handlers work like the single-entity ones: they take the first Guid and
        // navigate to the matching group details route.
        _navigationManager.NavigateTo($"/manage/location-group-details/{selectedGuids[0]}");
    }
    private void HandleCostCodeGroupSelected(List<Guid> selectedGuids)
    {
        _navigationManager.NavigateTo($"/manage/costcode-group-details/{selectedGuids[0]}");
    }
    private void HandleEquipmentGroupSelected(List<Guid> selectedGuids)
    {
        _navigationManager.NavigateTo($"/manage/equipment-group-details/{selectedGuids[0]}");
    }

    /// <summary>
    /// Forwards the text and any format arguments to the localization service; AddButton uses it
    /// for button labels.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return _localizationService.Localize(s, args);
    }

}
