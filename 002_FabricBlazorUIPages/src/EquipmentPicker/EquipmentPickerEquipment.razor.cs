/*
 * Renders a Blazor equipment picker, listing all equipment or one group's, and hands the chosen
 * ids to the parent through OnSelected. On initialization the list is fetched once into a cache,
 * rows already chosen earlier are pre-checked, and in group multi-select mode a "Select All" row
 * with an empty id goes first. Typing in the header restarts a one-second timer, and when it fires
 * the cache is filtered by title and the view re-rendered. Filtered lists reuse the cached row
 * objects, so checkbox state survives searching. In single-select mode a row tap returns at once,
 * while in multi-select mode rows toggle and either Done or the Select All row returns the ids.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq.Expressions;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.EquipmentPicker;

public class EquipmentPickerEquipment : ComponentBase
{
    [Parameter]
    public EventCallback OnClose { get; set; }

    [Parameter]
    public EventCallback<List<Guid>> OnSelected { get; set; }

    [Parameter]
    public List<Guid> PreviousSelectedGuids { get; set; } = new List<Guid>();

    [Parameter]
    public Guid? GroupGuid { get; set; }

    [Parameter]
    public string GroupName { get; set; }

    [Parameter]
    public bool MultiSelectEquipment { get; set; }

    [Inject]
    private IAppPrefsService AppPrefsService { get; set; }
    [Inject]
    private INativeDataService NativeDataService { get; set; }
    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    /// <summary>
    /// CreateViewModels replaces this object, and its ListItems then points at the cache list
    /// itself until a search assigns a copy.
    /// </summary>
    private RootViewModel _viewModel = new RootViewModel();
    /// <summary>
    /// Holds every loaded row. PerformSelection reads only this list, and filtered views hold the
    /// same objects, so a toggle made while filtered still counts.
    /// </summary>
    private List<ListItemViewModel> _listItemCache = new List<ListItemViewModel>();
    /// <summary>
    /// Debounce timer: with AutoReset false, Elapsed fires once, 1000 ms after the latest Start.
    /// </summary>
    private System.Timers.Timer _searchTimer = new System.Timers.Timer(1000) { AutoReset = false };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Equipment"));
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
        // The Done action exists only in multi-select mode, because in single-select mode a row
        // tap completes the choice.
        if(MultiSelectEquipment)
        {
            builder.AddComponentParameter(3, "ActionTitle", L("Done"));
            builder.AddComponentParameter(4, "OnAction", EventCallback.Factory.Create(this, HandleDoneButton));
        }
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.CloseComponent();

        builder.OpenComponent<TelerikListView<ListItemViewModel>>(10);
        builder.AddComponentParameter(11, "Data", _viewModel.ListItems);
        builder.AddComponentParameter(12, "Class", "standard-listview");
        builder.AddComponentParameter(13, "Pageable", _viewModel.IsPageable);
        // The 250 here matches the IsPageable threshold in CreateViewModels: 251 rows are paged,
        // 250 fit on one page.
        builder.AddComponentParameter(14, "PageSize", 250);
        builder.AddComponentParameter(15, "Page", _viewModel.Page);
        builder.AddComponentParameter(16, "PageChanged", EventCallback.Factory.Create<int>(this, value => { _viewModel.Page = value; }));
        builder.AddComponentParameter(17, "HeaderTemplate", (RenderFragment)BuildSearchHeader);
        // The cast gives both branches of the conditional the common type
        // RenderFragment<ListItemViewModel>.
        builder.AddComponentParameter(18, "Template", MultiSelectEquipment ? (RenderFragment<ListItemViewModel>)BuildMultiSelectItem : BuildSingleSelectItem);
        builder.CloseComponent();
    }

    private void BuildSearchHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "textbox-icon-container");

        builder.OpenComponent<TelerikTextBox>(2);
        builder.AddComponentParameter(3, "Value", _viewModel.SearchText);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleSearchText));
        builder.AddComponentParameter(5, "Placeholder", L("Search"));
        builder.CloseComponent();

        // Set only after a non-blank search has run, or cleared by the clear button.
        if(_viewModel.IsClearSearchButtonVisible)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClearSearchButton));
            builder.OpenComponent<TelerikSvgIcon>(8);
            builder.AddComponentParameter(9, "Icon", SvgIcon.X);
            builder.AddComponentParameter(10, "Size", "md");
            builder.AddComponentParameter(11, "ThemeColor", "dark");
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private RenderFragment BuildMultiSelectItem(ListItemViewModel context) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "standard-listview-item");
        // A click anywhere in the row, not only on the checkbox, goes through
        // HandleMultiItemSelected.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => HandleMultiItemSelected(context)));

        // The Select All row is marked by an empty id and gets no checkbox.
        if(context.Id != Guid.Empty)
        {
            builder.OpenComponent<TelerikCheckBox<bool>>(3);
            builder.AddComponentParameter(4, "Value", context.IsSelected);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { context.IsSelected = value; }));
            builder.AddComponentParameter(6, "ValueExpression", (Expression<Func<bool>>)(() => context.IsSelected));
            builder.CloseComponent();
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "entity-label");
        builder.AddContent(9, context.Title);
        builder.CloseElement();

        builder.CloseElement();
    };

    private RenderFragment BuildSingleSelectItem(ListItemViewModel context) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "standard-listview-item");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => HandleSingleItemSelected(context)));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "entity-label");
        builder.AddContent(5, context.Title);
        builder.CloseElement();

        builder.CloseElement();
    };

    protected override void OnInitialized()
    {
        // Elapsed is raised on a thread-pool thread, which is why PerformSearch re-renders through
        // InvokeAsync.
        _searchTimer.Elapsed += async (_,_) =>
        {
            await PerformSearch();
        };

        CreateViewModels();
    }

    private void CreateViewModels()
    {
        // A group id limits the fetch to that group; without one, all equipment is loaded.
        var entities = GroupGuid != null ? NativeDataService.FetchEquipmentInGroup(GroupGuid.Value) : NativeDataService.FetchAllEquipment();
        _listItemCache = entities
            .Select(e =>
                    new ListItemViewModel()
                    {
                        Title = e.Name,
                        Id = e.Id,
                        IsSelected = PreviousSelectedGuids != null && PreviousSelectedGuids.Contains(e.Id)
                    })
            .ToList();

        // The Select All row appears only when a group is shown in multi-select mode;
        // PerformSelection leaves its empty id out when returning everything.
        if(GroupGuid != null && MultiSelectEquipment)
        {
            _listItemCache.Insert(0,
                                  new ListItemViewModel()
                                  {
                                      Id = Guid.Empty,
                                      Title = L("Select All") + " - " + GroupName
                                  });
        }

        _viewModel = new()
        {
            ListItems = _listItemCache,
            IsPageable = _listItemCache.Count > 250
        };
    }

    private void HandleSearchText(string text)
    {
        // Stop followed by Start restarts the delay, so typing "pu" and then "pum" within a second
        // runs a single search for "pum".
        _viewModel.SearchText = text;
        _searchTimer.Stop();
        _searchTimer.Start();
    }

    public async Task PerformSearch()
    {
        if(!String.IsNullOrWhiteSpace(_viewModel.SearchText))
        {
            _viewModel.IsClearSearchButtonVisible = true;
            // Case-insensitive substring match, so "PUMP" matches "Water pump 2".
            _viewModel.ListItems = _listItemCache.Where(x => x.Title.IndexOf(_viewModel.SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }
        else
        {
            // A blank search shows a copy of the full cache.
            _viewModel.ListItems = _listItemCache.ToList();
            _viewModel.IsClearSearchButtonVisible = false;
        }

        // Returns to the first page, since the new list may have fewer pages than the current page
        // number.
        _viewModel.Page = 1;
        await InvokeAsync(StateHasChanged);
    }

    private void HandleClearSearchButton()
    {
        // Resets the list immediately without waiting for the timer.
        _viewModel.SearchText = String.Empty;
        _viewModel.IsClearSearchButtonVisible = false;
        _viewModel.ListItems = _listItemCache.ToList();
    }

    private async void HandleMultiItemSelected(ListItemViewModel item)
    {
        // The Select All row returns every real id at once, whatever the checkboxes show.
        if(item.Id == Guid.Empty)
        {
            await PerformSelection(true);
        }
        else
        {
            item.IsSelected = !item.IsSelected;
        }
    }

    private async Task HandleSingleItemSelected(ListItemViewModel item)
    {
        // The toggle is applied before the selection is returned, so rows pre-checked from
        // PreviousSelectedGuids are included too. With previous {A}, tapping B returns [A, B], and
        // tapping A returns [].
        item.IsSelected = !item.IsSelected;
        await PerformSelection();
    }

    public async Task HandleDoneButton()
    {
        await PerformSelection();
    }

    public async Task PerformSelection(bool returnAll = false)
    {
        List<Guid> selectedEquipment;
        if(returnAll)
        {
            // Every id except the empty one that marks the Select All row.
            selectedEquipment = _listItemCache.Where(e => e.Id != Guid.Empty).Select(e => e.Id).ToList();
        }
        else
        {
            // Ids come out in cache order, not in the order they were clicked.
            selectedEquipment = _listItemCache.Where(e => e.IsSelected).Select(e => e.Id).ToList();
        }
       await OnSelected.InvokeAsync(selectedEquipment);
    }

    /// <summary>
    /// Passes the key and any format arguments to the localization service.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }

    /// <summary>
    /// Mutable view state that the render methods read and the event handlers change.
    /// </summary>
    private class RootViewModel
    {
        public bool IsClearSearchButtonVisible { get; set; }
        public string SearchText { get; set; } = string.Empty;
        /// <summary>
        /// A field rather than a property, reassigned whenever the shown list changes.
        /// </summary>
        public List<ListItemViewModel> ListItems = new List<ListItemViewModel>();
        public int Page { get; set; }
        public bool IsPageable { get; set; } = false;
    }

    /// <summary>
    /// One list row, either a piece of equipment or the Select All row when Id is empty.
    /// </summary>
    private class ListItemViewModel
    {
        public bool IsSelected { get; set; }
        public string Title { get; set; } = string.Empty;
        public Guid Id { get; set; } = Guid.Empty;
    }
}
