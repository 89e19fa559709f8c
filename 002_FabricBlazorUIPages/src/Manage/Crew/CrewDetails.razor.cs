/*
 * Shows a read-only details page for one employee group, chosen by the CrewId route value.
 * OnInitialized loads the group's employees and the matching group record from the native data
 * service, projects the employees into title/id items held in _listItemCache, and flags whether
 * the group counts as local. BuildRenderTree then draws a back bar, the group name, the member
 * list and two action buttons, using the helper methods for CSS classes and the scope attribute.
 * The local flag decides whether the buttons are enabled and whether a notice is shown saying the
 * crew can't be edited here.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Manage.Crew;
using ViewModels.Extensions;

[Route("/manage/crew-details/{CrewId:guid}")]
public class CrewDetails : ComponentBase
{
    /// <summary>
    /// Added as a valueless attribute beside every class this component emits, including inside the
    /// raw markup string, so scoped styles also reach hand-built elements.
    /// </summary>
    private const string ScopeAttribute = "b-7y1hpuku3d";

    [Parameter] public Guid CrewId { get; set; }

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IAppPrefsService AppPrefsService { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private ILocalizationService _localizationService { get; set; }
    [Inject] private INativeDataService NativeDataService { get; set; }

    /// <summary>
    /// Set only in OnInitialized, then read on every render by BuildRenderTree and AddActionButton.
    /// </summary>
    private bool _isLocalCrew = false;

    private Group Crew { get; set; }
    private List<Fabric.Model.DataObjects.Employee> CrewMembers { get; set; }


    protected override void OnInitialized()
    {
        // An id with no members gives an empty list, which renders an empty list view rather than
        // failing.
        CrewMembers = NativeDataService.FetchEmployeesInGroup(CrewId).ToList();

        //really would be easier if they just came in via arguments
        var crews = NativeDataService.FetchEmployeeGroups();
        // Null when no group matches; the name row then uses Crew?.GroupName and stays blank.
        Crew = crews.FirstOrDefault(x => x.GroupGuid == CrewId);
        // Built once from the members, with names formatted through the app preferences; every
        // render passes this same list to the list view.
        _listItemCache = CrewMembers.Select(e => 
                new ListItemViewModel() {Title = Fabric.ViewModels.Extensions.EmployeeExtensions.FormatName(e, AppPrefsService), Id = e.EmployeeId })
            .ToList();

        // Only a group whose id is in this list is treated as local and gets enabled buttons.
        var localCrews = new List<Guid>() {
            Guid.Parse("e5e0fdc0-1033-429d-8c1b-3f3d24d9866e")
        };
        
        if(localCrews.Contains(CrewId))
        {
            _isLocalCrew = true;
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders; the
    /// gaps leave room for helpers that use more than one number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Crew Details"));
        builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, GoBackAsync));
        builder.AddComponentParameter(3, "Mode", NavigationBar.Modes.Back);
        builder.CloseComponent();

        builder.OpenElement(10, "div");
        // AddClass uses two numbers, here 11 for the class and 12 for the scope attribute, so the
        // next element starts at 20.
        AddClass(builder, 11, "page");

        builder.OpenElement(20, "div");
        AddClass(builder, 21, "container");

        AddLabelRow(builder, 30, L("Crew Name"), Crew?.GroupName);
        AddLabelRow(builder, 31, L("Crew Members"), null);

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, ScopeAttribute);
        builder.OpenComponent<TelerikListView<ListItemViewModel>>(42);
        builder.AddComponentParameter(43, "Data", _listItemCache);
        builder.AddComponentParameter(44, "Class", "standard-listview data-test-employeelist");
        builder.AddComponentParameter(45, "Pageable", false);
        builder.AddComponentParameter(46, "PageSize", 250);
        // The fragment builds its own frames, so its sequence numbers start again at 0; AddClass
        // at 1 takes 1 and 2, so the next element uses 3.
        builder.AddComponentParameter(47, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder =>
        {
            itemBuilder.OpenElement(0, "div");
            AddClass(itemBuilder, 1, "standard-listview-item");
            itemBuilder.OpenElement(3, "div");
            AddClass(itemBuilder, 4, "entity-label");
            itemBuilder.AddContent(6, item.Title);
            itemBuilder.CloseElement();
            itemBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Non-local crews get this notice in place of working buttons.
        if (!_isLocalCrew)
        {
            builder.AddMarkupContent(50,
                "<div class=\"disabled-color cloud-message\" " + ScopeAttribute + "><span " + ScopeAttribute +
                ">This crew can only be edited or deleted using MitaTo Connect</span></div>");
        }

        builder.CloseElement();

        AddActionButton(builder, 60, L("Edit Crew"), EventCallback.Factory.Create<MouseEventArgs>(this, OnEditButtonClick));
        AddActionButton(builder, 61, L("Delete Crew"), null);

        builder.CloseElement();
    }

    /// <summary>
    /// Always uses two sequence numbers, sequence and sequence + 1, so callers must skip the
    /// second.
    /// </summary>
    private static void AddClass(RenderTreeBuilder builder, int sequence, string cssClass)
    {
        builder.AddAttribute(sequence, "class", cssClass);
        builder.AddAttribute(sequence + 1, ScopeAttribute);
    }

    private static void AddLabelRow(RenderTreeBuilder builder, int sequence, string label, string value)
    {
        // The region gives this helper its own numbering, so the calls at 30 and 31 can reuse the
        // same inner numbers 0 to 14 without clashing.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        AddClass(builder, 1, "standard-listview-item single-line xlarge-line-height default-margin-top");
        builder.OpenElement(3, "div");
        AddClass(builder, 4, "container-list-labels");
        builder.OpenElement(6, "div");
        AddClass(builder, 7, "container-label");
        builder.OpenElement(9, "div");
        AddClass(builder, 10, "disabled-color");
        builder.AddContent(12, label);
        builder.AddMarkupContent(13, ":&nbsp;");
        builder.CloseElement();
        // With a null value only the label and the colon are shown, as in the "Crew Members"
        // header row.
        if (value != null)
        {
            builder.AddContent(14, value);
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddActionButton(RenderTreeBuilder builder, int sequence, string text, EventCallback<MouseEventArgs>? onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        AddClass(builder, 1, "button-container");
        builder.OpenComponent<TelerikButton>(3);
        builder.AddComponentParameter(4, "Class", "full-width");
        // Every button's enabled state comes from the local flag, whatever handler it has.
        builder.AddComponentParameter(5, "Enabled", _isLocalCrew);
        builder.AddComponentParameter(6, "ThemeColor", "primary");
        builder.AddComponentParameter(7, "FillMode", "solid");
        // A handler is attached only when one is passed in.
        if (onClick.HasValue)
        {
            builder.AddComponentParameter(8, "onclick", onClick.Value);
        }
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(contentBuilder =>
            contentBuilder.AddContent(0, text.ToUpper())));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private async Task GoBackAsync()
    {
        // Goes back through the browser history, so it returns to whichever page opened this one.
        await JSRuntime.InvokeVoidAsync("history.back");
    }

    class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public Guid Id { get; set; } = Guid.Empty;
    }

    private List<ListItemViewModel> _listItemCache = new List<ListItemViewModel>();


    private void OnEditButtonClick()
    {
        NavigationManager.NavigateTo($"/AddCrew/{Crew.GroupGuid}");
        StateHasChanged();
    }

    /// <summary>
    /// Passes the key and any format arguments straight to the localization service.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return _localizationService.Localize(s, args);
    }
}
