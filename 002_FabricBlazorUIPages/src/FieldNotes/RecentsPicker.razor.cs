/*
 * Shows the user's recently used entities as a clickable list under a navigation bar with a back
 * button, or a centered "No recent items" message when the data service returns none. The list is
 * built once in OnInitialized, so it is not refreshed while the component stays alive. Clicking a
 * row raises OnSelected with that entity's Guid and kind. The back button forwards to the parent's
 * OnClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Fabric.Services;
using Fabric.ViewModels.Utils;
using Fabric.Blazor.UI.Shared;
using static Fabric.Blazor.UI.Pages.FieldNotes.FieldNotes;

namespace Fabric.Blazor.UI.Pages.FieldNotes;

/// <summary>
/// Lets the user pick from a list of recently used entities.
/// </summary>
public class RecentsPicker : ComponentBase
{
    string _searchText = string.Empty;
    List<ListItemViewModel> _listItems = new();
    List<ListItemViewModel> _listItemCache = new();
    /// <summary>
    /// True only when the fetch returned at least one entity. It chooses between the list and the
    /// empty-state message.
    /// </summary>
    bool _isListVisible;

    /// <summary>
    /// Fires when the user hits the back button without selecting anything.
    /// </summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Fires when the user selects an item.  The kind of entity is also recorded.
    /// </summary>
    [Parameter]
    public EventCallback<(Guid, NoteEntityKind)> OnSelected { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Recents"));
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
        // The parent's OnClose is passed through, so the back button lets the parent dismiss this
        // view.
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.CloseComponent();

        // The list branch returns early, so the empty-state markup below is rendered only when
        // there are no items.
        if (_isListVisible)
        {
            builder.OpenElement(4, "div");
            builder.OpenComponent<TelerikListView<ListItemViewModel>>(5);
            builder.AddComponentParameter(6, "Data", _listItems);
            builder.AddComponentParameter(7, "Class", "standard-listview");
            // Each row's click handler captures its own item, so clicking reports that row's
            // entity.
            builder.AddComponentParameter(8, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder =>
            {
                itemBuilder.OpenElement(9, "div");
                itemBuilder.AddAttribute(10, "class", "standard-listview-item");
                itemBuilder.AddAttribute(11, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleSingleItemSelected(item)));
                itemBuilder.OpenElement(12, "div");
                itemBuilder.AddAttribute(13, "class", "entity-label");
                itemBuilder.AddContent(14, item.Title);
                itemBuilder.CloseElement();
                itemBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            return;
        }

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "center-in-parent");
        builder.OpenElement(17, "div");
        builder.AddContent(18, L("No recent items"));
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        CreateViewModels();
    }

    void CreateViewModels()
    {
        // The argument 10 is passed straight to the service, which decides what comes back.
        var locations = NativeDataService.FetchRecentEntities(10);
        _listItemCache = locations
            .Select(e => new ListItemViewModel { Title = e.Title, Id = e.Guid, Kind = (NoteEntityKind)e.Kind })
            .ToList();
        _listItems = _listItemCache;
        _isListVisible = _listItemCache.Any();
    }

    private async Task HandleSingleItemSelected(ListItemViewModel item)
    {
        // The Id and Kind go out together as a tuple, so the parent gets both the entity and its
        // type.
        await OnSelected.InvokeAsync((item.Id, item.Kind));
    }

    /// <summary>
    /// Makes life a little easier.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

    /// <summary>
    /// One row per recent entity. Id defaults to Guid.Empty until the fetched entity's Guid is
    /// assigned.
    /// </summary>
    private class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public Guid Id { get; set; } = Guid.Empty;
        public NoteEntityKind Kind { get; set; }
    }

    [Inject] private IAppPrefsService AppPrefsService { get; set; } = null!;
    [Inject] private INativeDataService NativeDataService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;
}
