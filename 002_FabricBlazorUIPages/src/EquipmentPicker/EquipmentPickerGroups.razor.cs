/*
 * Lets the user pick an equipment group, then shows the equipment list for that group. On
 * initialization the groups are fetched once into a cache of rows. The list shown is either that
 * cache or a filtered copy made by a one-second debounced search, and the search timer fires off
 * the render thread. Clicking a row stores the group's id and title and sets a flag, so the render
 * tree swaps the group list for EquipmentPickerEquipment. That child's OnClose clears the flag
 * again. Selections from the child go to this component's OnSelected without passing through here.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using System.Timers;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Blazor.UI.Shared;

namespace Fabric.Blazor.UI.Pages.EquipmentPicker;

public class EquipmentPickerGroups : ComponentBase
{
    [Inject] IDeviceInfoService DeviceInfoService { get; set; }
    [Inject] INativeDataService NativeDataService { get; set; }
    [Inject] ILocalizationService LocalizationService { get; set; }

    [Parameter] public EventCallback OnClose { get; set; }
    [Parameter] public EventCallback<List<Guid>> OnSelected { get; set; }
    /// <summary>
    /// Forwarded unchanged to EquipmentPickerEquipment; defaults to an empty list, so the child
    /// never receives null from the default.
    /// </summary>
    [Parameter] public List<Guid> PreviousSelectedGuids { get; set; } = [];
    [Parameter] public bool MultiSelectEquipment { get; set; }

    /// <summary>
    /// Holds all UI state the render tree reads; CreateViewModels replaces the whole object, which
    /// also resets search text, page and the visible view.
    /// </summary>
    class RootViewModel
    {
        public bool IsClearSearchButtonVisible { get; set; } = false;
        public bool IsEquipmentWindowVisible { get; set; } = false;
        public string SearchText { get; set; } = string.Empty;
        public int Page { get; set; }
        public bool IsPageable { get; set; }
        /// <summary>
        /// Right after CreateViewModels this is the cache list itself; after any search or clear it
        /// is a separate copy built from the cache.
        /// </summary>
        public List<ListItemViewModel> ListItems = [];
    }

    class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public Guid Id { get; set; } = Guid.Empty;
    }

    RootViewModel _viewModel = new();
    /// <summary>
    /// Unfiltered rows for every group; each search filters from this list rather than from the
    /// visible list, so clearing the search brings all groups back.
    /// </summary>
    List<ListItemViewModel> _listItemCache = [];
    Guid? _selectedGroupGuid = null;
    /// <summary>
    /// Holds the row Title, so it includes the quantity suffix, e.g. "Pumps (12)", and that full
    /// text is passed to the child as GroupName.
    /// </summary>
    string _selectedGroupName;

    /// <summary>
    /// Single-shot debounce timer: with AutoReset false it fires once, 1000 ms after its last
    /// Start, and HandleSearchText restarts it on every change.
    /// </summary>
    System.Timers.Timer _searchTimer = new System.Timers.Timer(1000)
    {
        AutoReset = false
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The group list and the equipment view are mutually exclusive; the early return keeps the
        // equipment child out of the tree while groups are shown.
        if (!_viewModel.IsEquipmentWindowVisible)
        {
            builder.OpenComponent<NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", L("Groups"));
            builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
            builder.AddComponentParameter(3, "OnClose", OnClose);
            builder.CloseComponent();

            builder.OpenComponent<TelerikListView<ListItemViewModel>>(4);
            builder.AddComponentParameter(5, "Data", _viewModel.ListItems);
            builder.AddComponentParameter(6, "Class", "standard-listview");
            builder.AddComponentParameter(7, "Pageable", _viewModel.IsPageable);
            // Matches the 250 threshold in CreateViewModels, so the pager only appears when the
            // groups cannot fit on one page.
            builder.AddComponentParameter(8, "PageSize", 250);
            builder.AddComponentParameter(9, "Page", _viewModel.Page);
            // Stores the page so the next render passes it back in; PerformSearch resets it to 1.
            builder.AddComponentParameter(10, "PageChanged", EventCallback.Factory.Create<int>(this, (int page) => { _viewModel.Page = page; }));
            builder.AddComponentParameter(11, "HeaderTemplate", (RenderFragment)RenderSearchHeader);
            // Sequence numbers continue from those used in RenderSearchHeader (12–23), and
            // RenderListItem uses 25 and up, so no number is reused across these fragments.
            builder.AddComponentParameter(24, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder => RenderListItem(itemBuilder, item)));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<EquipmentPickerEquipment>(37);
        builder.AddComponentParameter(38, "MultiSelectEquipment", MultiSelectEquipment);
        builder.AddComponentParameter(39, "OnSelected", OnSelected);
        builder.AddComponentParameter(40, "GroupName", _selectedGroupName);
        builder.AddComponentParameter(41, "GroupGuid", _selectedGroupGuid);
        // Only clears the flag; the selected group fields keep their values until the next row
        // click overwrites them.
        builder.AddComponentParameter(42, "OnClose", EventCallback.Factory.Create(this, () => { _viewModel.IsEquipmentWindowVisible = false; }));
        builder.AddComponentParameter(43, "PreviousSelectedGuids", PreviousSelectedGuids);
        builder.CloseComponent();
    }

    void RenderSearchHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "textbox-icon-container");

        builder.OpenComponent<TelerikTextBox>(14);
        builder.AddComponentParameter(15, "Value", _viewModel.SearchText);
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleSearchText));
        builder.AddComponentParameter(17, "Placeholder", L("Search"));
        builder.CloseComponent();

        // The clear icon appears only after a search on non-blank text has run, because only
        // PerformSearch sets this flag to true.
        if (_viewModel.IsClearSearchButtonVisible)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClearSearchButton));
            builder.OpenComponent<TelerikSvgIcon>(20);
            builder.AddComponentParameter(21, "Icon", SvgIcon.X);
            builder.AddComponentParameter(22, "Size", "md");
            builder.AddComponentParameter(23, "ThemeColor", "dark");
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    void RenderListItem(RenderTreeBuilder builder, ListItemViewModel item)
    {
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "picker-listview-item");
        // Each row's lambda captures its own item, so the click selects that row's group.
        builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) => HandleItemSelected(item)));

        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "entity-label");
        builder.AddContent(30, item.Title);
        builder.CloseElement();

        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "entity-icon");
        builder.OpenComponent<TelerikSvgIcon>(34);
        builder.AddComponentParameter(35, "Icon", SvgIcon.ChevronRight);
        builder.AddComponentParameter(36, "Size", "lg");
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why PerformSearch
        // re-renders through InvokeAsync.
        _searchTimer.Elapsed += (object source, ElapsedEventArgs e) =>
        {
            PerformSearch();
        };
        CreateViewModels();
    }

    void CreateViewModels()
    {
        var groups = NativeDataService.FetchEquipmentGroups();

        _listItemCache = groups
            .Select(c => new ListItemViewModel()
            {
                Title = $"{c.GroupName} ({c.Quantity})",
                Id = c.GroupGuid
            })
            .ToList();

        _viewModel = new RootViewModel()
        {
            ListItems = _listItemCache,
            IsPageable = _listItemCache.Count > 250
        };
    }

    void HandleSearchText(string text)
    {
        _viewModel.SearchText = text;
        // Stop before Start restarts the countdown. Typing "pu" then "pum" within a second gives
        // one search for "pum", about one second after the last change.
        _searchTimer.Stop();
        _searchTimer.Start();
    }

    /// <summary>
    /// Reads SearchText when the timer fires, not when it was started, so the latest text is always
    /// the one searched.
    /// </summary>
    public void PerformSearch()
    {
        // Whitespace-only text is treated like empty text: every group is shown and the clear icon
        // is hidden.
        if (!string.IsNullOrWhiteSpace(_viewModel.SearchText))
        {
            _viewModel.IsClearSearchButtonVisible = true;
            // Case-insensitive ordinal substring match, so "PUM" finds "Pumps (12)".
            _viewModel.ListItems = _listItemCache.Where(x => x.Title.IndexOf(_viewModel.SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }
        else
        {
            _viewModel.ListItems = _listItemCache.ToList();
            _viewModel.IsClearSearchButtonVisible = false;
        }

        // Back to the first page, because the filtered list may have fewer pages than the one
        // previously shown.
        _viewModel.Page = 1;
        // Marshals the re-render onto the renderer's context, since this runs on the timer thread.
        InvokeAsync(() => StateHasChanged());
    }

    /// <summary>
    /// Invoked through an EventCallback, so Blazor re-renders afterwards without an explicit
    /// StateHasChanged; the page number is left as it was.
    /// </summary>
    void HandleClearSearchButton()
    {
        _viewModel.SearchText = string.Empty;
        _viewModel.IsClearSearchButtonVisible = false;
        _viewModel.ListItems = _listItemCache.ToList();
    }

    void HandleItemSelected(ListItemViewModel item)
    {
        _selectedGroupGuid = item.Id;
        _selectedGroupName = item.Title;
        _viewModel.IsEquipmentWindowVisible = true;
    }

    /// <summary>
    /// Passes the key and any format arguments to the localization service.
    /// </summary>
    string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
