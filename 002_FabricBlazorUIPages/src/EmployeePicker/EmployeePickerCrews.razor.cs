/*
 * Shows a searchable, optionally paged list of employee groups (crews) with member counts.
 * Clicking a crew either replaces this list with the EmployeePickerEmployees view for that crew or
 * reports the crew's Guid through OnSelected. OnInitialized wires a one-shot debounce timer and
 * builds the list once through CreateViewModels, which fills _listItemCache. Later searches filter
 * that cache into _viewModel.ListItems. BuildRenderTree reads only _viewModel, the selected-crew
 * fields and the parameters, so the handlers change state there and rely on the re-render that
 * follows.
 */
using Fabric.Services;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using System.Timers;

namespace Fabric.Blazor.UI.Pages.EmployeePicker;

public class EmployeePickerCrews : ComponentBase
{
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; } = null!;
    [Inject] private INativeDataService NativeDataService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;

    RootViewModel _viewModel = new RootViewModel();
    /// <summary>
    /// Full, unfiltered list built once at initialization; searches copy or filter from it so
    /// clearing a search never needs to refetch.
    /// </summary>
    List<ListItemViewModel> _listItemCache = new List<ListItemViewModel>();

    /// <summary>
    /// Crew Guids that get the User icon instead of the Cloud icon when ShowCrewIcons is on.
    /// </summary>
    List<Guid> _localCrewGuids = new List<Guid>();
    /// <summary>
    /// Debounce timer: with AutoReset off it fires once, 1000 ms after it was last restarted.
    /// </summary>
    private readonly System.Timers.Timer _searchTimer = new System.Timers.Timer(1000) { AutoReset = false };

    /// <summary>
    /// Shared sentinel that CreateViewModels compares Filter against to decide whether per-member
    /// counting is needed.
    /// </summary>
    private static Func<Employee, bool> _defaultFilter = _ => true;

    [Parameter] public EventCallback OnClose { get; set; }
    /// <summary>
    /// If this is false (the default), selecting a Crew shows the Employee Picker Employees view for that Crew.
    /// This generally suits situations where the Employee Picker is working standalone 
    /// (e.g. from the Employees D&amp;D panel).<br/>
    /// If this is set to true, the OnSelected callback will be 
    /// invoked with the Guid of the selected Crew.
    /// </summary>
    [Parameter]
    public bool ShowDetails { get; set; }
    [Parameter] public bool ShowCrewIcons { get; set; } = false;

    [Parameter, EditorRequired] public EventCallback<List<Guid>> OnSelected { get; set; }
    [Parameter] public Func<Employee, bool> Filter { get; set; } = _defaultFilter;
    /// <summary>
    /// Not read here; it is only handed on to the employees view.
    /// </summary>
    [Parameter] public List<Guid> PreviousSelectedGuids { get; set; } = null!;
    [Parameter] public bool MultiSelectEmployees { get; set; }

    /// <summary>
    /// Set by HandleItemSelected and passed to the employees view as CrewGuid.
    /// </summary>
    Guid? _selectedCrewGuid { get; set; } = null;

    /// <summary>
    /// Holds the list item's Title, so it carries the count suffix, e.g. "Site A (3)".
    /// </summary>
    string? _selectedCrewName { get; set; } = null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While a crew is open, only the employees view renders and the crew list is skipped
        // entirely; its OnClose flips the flag back to show the list again.
        if (_viewModel.IsEmployeesVisible)
        {
            builder.OpenComponent<EmployeePickerEmployees>(0);
            builder.AddComponentParameter(1, "Filter", Filter);
            builder.AddComponentParameter(2, "MultiSelectEmployees", MultiSelectEmployees);
            // Wrapping with this as receiver makes this component re-render after the forwarded
            // callback runs.
            builder.AddComponentParameter(3, "OnSelected", EventCallback.Factory.Create<List<Guid>>(this, OnSelected));
            builder.AddComponentParameter(4, "CrewName", _selectedCrewName);
            builder.AddComponentParameter(5, "CrewGuid", _selectedCrewGuid);
            builder.AddComponentParameter(6, "OnClose", EventCallback.Factory.Create(this, () =>
            {
                _viewModel.IsEmployeesVisible = false;
            }));
            builder.AddComponentParameter(7, "PreviousSelectedGuids", PreviousSelectedGuids);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<NavigationBar>(8);
        builder.AddComponentParameter(9, "Title", L("Crews"));
        builder.AddComponentParameter(10, "Mode", NavigationBar.Modes.Back);
        builder.AddComponentParameter(11, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.CloseComponent();

        // Paging is controlled: Page comes from the view model and PageChanged writes it back, so
        // PerformSearch can reset it.
        builder.OpenComponent<TelerikListView<ListItemViewModel>>(13);
        builder.AddComponentParameter(14, "Data", _viewModel.ListItems);
        builder.AddComponentParameter(15, "Class", "standard-listview");
        builder.AddComponentParameter(16, "Pageable", _viewModel.IsPageable);
        // Matches the 250 threshold that sets IsPageable in CreateViewModels.
        builder.AddComponentParameter(17, "PageSize", 250);
        builder.AddComponentParameter(18, "Page", _viewModel.Page);
        builder.AddComponentParameter(19, "PageChanged", EventCallback.Factory.Create<int>(this, (int page) =>
        {
            _viewModel.Page = page;
        }));
        builder.AddComponentParameter(20, "HeaderTemplate", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenElement(21, "div");
            headerBuilder.AddAttribute(22, "class", "textbox-icon-container");
            headerBuilder.AddAttribute(23, "b-bu2uxji7rj");
            headerBuilder.OpenComponent<TelerikTextBox>(24);
            headerBuilder.AddComponentParameter(25, "Value", _viewModel.SearchText);
            headerBuilder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleSearchText));
            headerBuilder.AddComponentParameter(27, "Placeholder", L("Search"));
            headerBuilder.CloseComponent();
            // The clear button exists only after a non-blank search has run, or until the search
            // is cleared.
            if (_viewModel.IsClearSearchButtonVisible)
            {
                headerBuilder.OpenElement(28, "div");
                headerBuilder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClearSearchButton));
                headerBuilder.AddAttribute(30, "b-bu2uxji7rj");
                headerBuilder.OpenComponent<TelerikSvgIcon>(31);
                headerBuilder.AddComponentParameter(32, "Icon", SvgIcon.X);
                headerBuilder.AddComponentParameter(33, "Size", "md");
                headerBuilder.AddComponentParameter(34, "ThemeColor", "dark");
                headerBuilder.CloseComponent();
                headerBuilder.CloseElement();
            }
            headerBuilder.CloseElement();
        }));
        builder.AddComponentParameter(35, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder =>
        {
            itemBuilder.OpenElement(36, "div");
            itemBuilder.AddAttribute(37, "class", "picker-listview-item");
            itemBuilder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs _) =>
            {
                HandleItemSelected(item);
            }));
            itemBuilder.AddAttribute(39, "b-bu2uxji7rj");
            itemBuilder.OpenElement(40, "div");
            itemBuilder.AddAttribute(41, "class", "entity-label");
            itemBuilder.AddAttribute(42, "b-bu2uxji7rj");
            itemBuilder.AddContent(43, item.Title);
            itemBuilder.CloseElement();
            // With ShowCrewIcons on, each row gets a User or Cloud icon depending on membership in
            // _localCrewGuids; otherwise it gets a chevron.
            if (ShowCrewIcons)
            {
                if (_localCrewGuids.Contains(item.Id))
                {
                    itemBuilder.OpenElement(44, "div");
                    itemBuilder.AddAttribute(45, "class", "entity-icon crew-icons");
                    itemBuilder.AddAttribute(46, "b-bu2uxji7rj");
                    itemBuilder.OpenComponent<TelerikSvgIcon>(47);
                    itemBuilder.AddComponentParameter(48, "Icon", SvgIcon.User);
                    itemBuilder.AddComponentParameter(49, "Size", "xl");
                    itemBuilder.CloseComponent();
                    itemBuilder.CloseElement();
                }
                else
                {
                    itemBuilder.OpenElement(50, "div");
                    itemBuilder.AddAttribute(51, "class", "entity-icon crew-icons");
                    itemBuilder.AddAttribute(52, "b-bu2uxji7rj");
                    itemBuilder.OpenComponent<TelerikSvgIcon>(53);
                    itemBuilder.AddComponentParameter(54, "Icon", SvgIcon.Cloud);
                    itemBuilder.AddComponentParameter(55, "Size", "xl");
                    itemBuilder.CloseComponent();
                    itemBuilder.CloseElement();
                }
            }
            else
            {
                itemBuilder.OpenElement(56, "div");
                itemBuilder.AddAttribute(57, "class", "entity-icon");
                itemBuilder.AddAttribute(58, "b-bu2uxji7rj");
                itemBuilder.OpenComponent<TelerikSvgIcon>(59);
                itemBuilder.AddComponentParameter(60, "Icon", SvgIcon.ChevronRight);
                itemBuilder.AddComponentParameter(61, "Size", "lg");
                itemBuilder.CloseComponent();
                itemBuilder.CloseElement();
            }
            itemBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        // The timer raises Elapsed on a thread-pool thread; PerformSearch uses InvokeAsync to
        // schedule the re-render on the renderer's dispatcher.
        _searchTimer.Elapsed += async (_, _) =>
        {
            await PerformSearch();
        };

        CreateViewModels();
    }

    void CreateViewModels()
    {
        var crewsWithCounts = new List<(Group group, int count)>();
        var crews = NativeDataService.FetchEmployeeGroups();
        // A caller-supplied Filter forces fetching each crew's members; crews with no matching
        // member are left out. Example: 10 members, 3 matching, gives count 3; 0 matching drops
        // the crew.
        if (Filter != _defaultFilter)
        {
            foreach (var crew in crews)
            {
                var crewMembers = NativeDataService.FetchEmployeesInGroup(crew.GroupGuid);
                if (crewMembers.Any(Filter))
                {
                    crewsWithCounts.Add((crew, crewMembers.Count(Filter)));
                }
            }
        }
        else
        {
            // With the default filter the stored Quantity is used as the count, avoiding a member
            // fetch per crew.
            crewsWithCounts = crews.Select(c => (c, c.Quantity)).ToList();
        }

        // Titles embed the count, e.g. "Site A (3)", so search text such as "(3" also matches on
        // counts.
        _listItemCache = crewsWithCounts.Select(c => new ListItemViewModel
        {
            Title = $"{c.group.GroupName} ({c.count})",
            Id = c.group.GroupGuid,
        }).ToList();


        // The parsed Guid is added once per initialization.
        if (ShowCrewIcons)
        {
            Guid crewGUID = Guid.Parse("e5e0fdc0-1033-429d-8c1b-3f3d24d9866e");
            _localCrewGuids.Add(crewGUID);
        }
        // A fresh view model resets search, page and employees visibility. Example: 251 crews
        // makes IsPageable true and gives two pages of 250.
        _viewModel = new RootViewModel
        {
            ListItems = _listItemCache,
            IsPageable = _listItemCache.Count > 250
        };
    }

    /// <summary>
    /// Each keystroke stops and restarts the timer, so PerformSearch runs once, one second after
    /// typing pauses.
    /// </summary>
    void HandleSearchText(string text)
    {
        _viewModel.SearchText = text;
        _searchTimer.Stop();
        _searchTimer.Start();
    }

    /// <summary>
    /// Case-insensitive substring match on Title; blank or whitespace-only text restores the full
    /// list. The page returns to 1 so a shorter result is not shown on an empty later page.
    /// </summary>
    public async Task PerformSearch()
    {
        if (!string.IsNullOrWhiteSpace(_viewModel.SearchText))
        {
            _viewModel.IsClearSearchButtonVisible = true;
            _viewModel.ListItems = _listItemCache
                .Where(x => x.Title.IndexOf(_viewModel.SearchText,
                    StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
        }
        else
        {
            // ToList copies, so later assignments to ListItems never alias the cache.
            _viewModel.ListItems = _listItemCache.ToList();
            _viewModel.IsClearSearchButtonVisible = false;
        }

        _viewModel.Page = 1;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Runs on a UI click, so the event callback re-renders without a timer.
    /// </summary>
    void HandleClearSearchButton()
    {
        _viewModel.SearchText = string.Empty;
        _viewModel.IsClearSearchButtonVisible = false;
        _viewModel.ListItems = _listItemCache.ToList();
    }

    void HandleItemSelected(ListItemViewModel item)
    {
        _selectedCrewGuid = item.Id;
        _selectedCrewName = item.Title;

        // When ShowDetails is false, the crew opens in the employees view; when it is true, the
        // caller receives a one-element list holding the crew Guid.
        if (!ShowDetails)
        {
            _viewModel.IsEmployeesVisible = true;
        }
        else
        {
            OnSelected.InvokeAsync([_selectedCrewGuid.Value]);
        }
    }

    /// <summary>
    /// Looks up s through the localization service, passing args for formatting.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

    /// <summary>
    /// All mutable view state that BuildRenderTree reads.
    /// </summary>
    class RootViewModel
    {
        public bool IsClearSearchButtonVisible { get; set; }
        public string SearchText { get; set; } = string.Empty;
        public bool IsEmployeesVisible { get; set; }
        public int Page { get; set; }
        public bool IsPageable { get; set; }

        /// <summary>
        /// Current, possibly filtered rows bound to the list view's Data.
        /// </summary>
        public List<ListItemViewModel> ListItems = new List<ListItemViewModel>();
    }

    /// <summary>
    /// One row: display title with count, and the crew's Guid as Id.
    /// </summary>
    class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;
        public Guid Id { get; set; } = Guid.Empty;
    }
}
