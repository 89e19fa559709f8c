/*
 * Shows a searchable list of locations, optionally pageable, and passes the chosen location's Id
 * to the parent through OnSelected. On initialization it loads either one group's locations or all
 * of them. It can also fetch a count of active items per location and the set of locations that
 * have active assignments. From these it builds a cached list of item view models. Typing restarts
 * a one-second timer, and when the timer fires PerformSearch filters that cache and re-renders.
 * The clear button and the navigation bar's action button work on the same cached list and view
 * model state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Utils;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.LocationPicker
{
    public class LocationPickerLocations : ComponentBase
    {
        /// <summary>
        /// This cascaded value may be absent, so it is only used through a null-conditional call
        /// when fetching activity data fails.
        /// </summary>
        [CascadingParameter]
        private TelerikNotification? NotificationService { get; set; }

        [Inject]
        private ISiteHubActiveLocationService SiteHubActiveLocationService { get; set; } = default!;
        [Inject]
        private IConnectivityService ConnectivityService { get; set; } = default!;
        [Inject]
        private INativeDataService NativeDataService { get; set; } = default!;
        [Inject]
        private IAppPrefsService AppPrefsService { get; set; } = default!;
        [Inject]
        private ILocalizationService LocalizationService { get; set; } = default!;

        [Parameter]
        public EventCallback OnClose { get; set; }

        [Parameter]
        public EventCallback<Guid> OnSelected { get; set; }

        [Parameter]
        public bool ShowActivity { get; set; }

        [Parameter]
        public bool ShowJobClockIcon { get; set; }

        /// <summary>
        /// When set, only the locations in this group are loaded; otherwise every location is
        /// loaded.
        /// </summary>
        [Parameter]
        public Guid? GroupGuid { get; set; }

        /// <summary>
        /// Holds the rows currently on screen in ListItems. CreateViewModels replaces the whole
        /// object, which resets search text, page and the active-only flag.
        /// </summary>
        private RootViewModel _viewModel = new();
        /// <summary>
        /// The full unfiltered list. Every filter starts again from this cache, so active-only and
        /// text filters never stack on an already filtered result.
        /// </summary>
        private List<ListItemViewModel> _listItemCache = new();
        /// <summary>
        /// Fires once, 1000 ms after the last restart, because AutoReset is false.
        /// </summary>
        private System.Timers.Timer _searchTimer = new(1000) { AutoReset = false };
        /// <summary>
        /// Stays empty unless ShowActivity is set, so the navigation bar gets no action title in
        /// that case.
        /// </summary>
        private string _activeOnlyButtonText = string.Empty;
        private List<Guid> _guidsWithJobClock = new List<Guid>();

        class RootViewModel
        {
            public string SearchText { get; set; } = string.Empty;
            public bool IsClearSearchButtonVisible { get; set; }
            public List<ListItemViewModel> ListItems = new List<ListItemViewModel>();
            public int Page { get; set; }
            public bool IsPageable { get; set; }
            public bool IsActiveOnly { get; set; }
        }

        class ListItemViewModel
        {
            public string Title { get; set; } = string.Empty;
            public Guid Id { get; set; } = Guid.Empty;
            public int ActiveQuantity { get; set;}
            /// <summary>
            /// Picks the avatar colour from the active count: 0 gives "light", and any other value,
            /// such as 3, gives "primary".
            /// </summary>
            public string IconTheme
            {
                get
                {
                    return ActiveQuantity == 0 ? "light" : "primary";
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<NavigationBar>(0);
            builder.AddComponentParameter(1, "Title", L("Locations"));
            builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, OnClose));
            // Bound to the field that HandleActiveOnlyButton changes between the "ACTIVE ONLY" and
            // "SHOW ALL" texts.
            builder.AddComponentParameter(3, "ActionTitle", _activeOnlyButtonText);
            builder.AddComponentParameter(4, "OnAction", EventCallback.Factory.Create(this, new Func<Task>(HandleActiveOnlyButton)));
            builder.AddComponentParameter(5, "Mode", NavigationBar.Modes.Back);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\n");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "font-16");

            builder.OpenComponent<TelerikListView<ListItemViewModel>>(10);
            builder.AddComponentParameter(11, "Data", _viewModel.ListItems);
            builder.AddComponentParameter(12, "Class", "standard-listview data-test-locations");
            // CreateViewModels enables paging only when there are more than 250 items, matching
            // the page size of 250 below.
            builder.AddComponentParameter(13, "Pageable", _viewModel.IsPageable);
            builder.AddComponentParameter(14, "PageSize", 250);
            builder.AddComponentParameter(15, "Page", _viewModel.Page);
            builder.AddComponentParameter(16, "HeaderTemplate", new RenderFragment(templateBuilder =>
            {
                templateBuilder.OpenElement(17, "div");
                templateBuilder.AddAttribute(18, "class", "textbox-icon-container");

                templateBuilder.OpenComponent<TelerikTextBox>(20);
                templateBuilder.AddComponentParameter(21, "Value", _viewModel.SearchText);
                // Each new value goes to HandleSearchText, which only records the text and
                // restarts the timer rather than filtering at once.
                templateBuilder.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(HandleSearchText)));
                templateBuilder.AddComponentParameter(23, "Placeholder", L("Search"));
                templateBuilder.CloseComponent();

                // PerformSearch sets this flag only when the search text is not blank, so the X
                // appears only after a real search has run.
                if (_viewModel.IsClearSearchButtonVisible)
                {
                    templateBuilder.OpenElement(24, "div");
                    templateBuilder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(HandleClearSearchButton)));

                    templateBuilder.OpenComponent<TelerikSvgIcon>(27);
                    templateBuilder.AddComponentParameter(28, "Icon", SvgIcon.X);
                    templateBuilder.AddComponentParameter(29, "Size", "md");
                    templateBuilder.AddComponentParameter(30, "ThemeColor", "dark");
                    templateBuilder.CloseComponent();

                    templateBuilder.CloseElement();
                }

                templateBuilder.CloseElement();
            }));
            builder.AddComponentParameter(31, "ItemTemplate", new RenderFragment<ListItemViewModel>(context => itemBuilder =>
            {
                itemBuilder.OpenElement(32, "div");
                itemBuilder.AddAttribute(33, "class", "standard-listview-item");
                // Each row's click passes that row's model. HandleItemSelected ignores items whose
                // Id is Guid.Empty.
                itemBuilder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(_ => HandleItemSelected(context))));

                if (ShowActivity)
                {
                    itemBuilder.OpenComponent<TelerikAvatar>(36);
                    itemBuilder.AddComponentParameter(37, "Type", AvatarType.Text);
                    itemBuilder.AddComponentParameter(38, "ThemeColor", context.IconTheme);
                    RenderFragment childContent = contentBuilder =>
                    {
                        contentBuilder.AddContent(40, context.ActiveQuantity);
                    };
                    itemBuilder.AddAttribute(39, "ChildContent", childContent);
                    itemBuilder.CloseComponent();
                }

                itemBuilder.OpenElement(41, "div");
                itemBuilder.AddAttribute(42, "class", "data-test-title entity-label");
                itemBuilder.AddContent(44, context.Title);
                itemBuilder.CloseElement();

                // The icon appears only when the flag is set and CreateViewModels found this Id
                // among the locations with active assignments.
                if (ShowJobClockIcon && _guidsWithJobClock.Contains(context.Id))
                {
                    itemBuilder.OpenElement(45, "img");
                    itemBuilder.AddAttribute(46, "class", "icon");
                    // Builds the image path under the static content folder named after the
                    // executing assembly.
                    itemBuilder.AddAttribute(47, "src", "_content/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "/images/manage_jobclock.png");
                    itemBuilder.CloseElement();
                }

                itemBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Elapsed is raised on a timer thread, not the render thread. That is why
            // PerformSearch re-renders through InvokeAsync.
            _searchTimer.Elapsed += async (_, _) => await PerformSearch();

            await CreateViewModels();
        }

        private async Task CreateViewModels()
        {
            IList<Fabric.Model.DataObjects.Location> locations;
            locations = GroupGuid.HasValue ? NativeDataService.FetchLocationsInGroup(GroupGuid.Value) : NativeDataService.FetchAllLocations();

            if (ShowActivity)
            {
                _activeOnlyButtonText = L("ACTIVE ONLY");
            }
            Dictionary<Guid, int> activities = new Dictionary<Guid, int>();
            if (ShowActivity)
            {
                // If fetching activity counts fails, the error is shown as a notification and the
                // list still loads. In that case every ActiveQuantity is 0.
                try
                {
                    activities = await SiteHubActiveLocationService.GetSiteHubActiveLocations();
                }
                catch (Exception ex)
                {
                    NotificationService?.ShowException(ex, ConnectivityService, LocalizationService);
                }
            }

            if (ShowJobClockIcon)
            {
                _guidsWithJobClock = NativeDataService.GetLocationsWithActiveAssignments();
            }

            // Builds one row per location. A location with no entry in the activity dictionary
            // gets 0. For example, if activities holds {A: 2}, A shows 2 and every other location
            // shows 0.
            _listItemCache = locations.Select(e =>
            {
                var selectedItem = new ListItemViewModel
                {
                    Title = StringFormatting.FormatLocationName(e.Name, e.Number, AppPrefsService),
                    Id = e.Id,
                    ActiveQuantity = activities.TryGetValue(e.Id, out int activeCount) ? activeCount : 0
                };
                return selectedItem;

            }).ToList();

            // ListItems starts as the same list instance as the cache. Later filters assign new
            // lists, so the cache itself is never filtered.
            _viewModel = new RootViewModel
            {
                ListItems = _listItemCache,
                IsPageable = _listItemCache.Count > 250
            };
        }

        /// <summary>
        /// Debounces typing. Each change stops and restarts the timer, so typing "abc" quickly runs
        /// only one search, one second after the last keystroke.
        /// </summary>
        private void HandleSearchText(string text)
        {
            _viewModel.SearchText = text;
            _searchTimer.Stop();
            _searchTimer.Start();
        }

        /// <summary>
        /// Applies the active-only filter first, then the text filter, always starting from the
        /// full cache. It can run from the timer or from the active-only button.
        /// </summary>
        public async Task PerformSearch()
        {
            // Perform a contains search on the search text.
            var tempItemCache = _listItemCache.AsQueryable();
            if (_viewModel.IsActiveOnly)
            {
                tempItemCache = tempItemCache.Where(x => x.ActiveQuantity > 0);
            }

            if (!string.IsNullOrWhiteSpace(_viewModel.SearchText))
            {
                // A case-insensitive substring match in the current culture. For example, "north"
                // matches "North Yard" and "Far North".
                _viewModel.ListItems = tempItemCache
                    .Where(x => x.Title.IndexOf(_viewModel.SearchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    .ToList();
                _viewModel.IsClearSearchButtonVisible = true;
            }
            else
            {
                _viewModel.ListItems = tempItemCache.ToList();
                _viewModel.IsClearSearchButtonVisible = false;
            }

            // Jumps back to the first page, because the earlier page may not exist in the shorter
            // filtered list.
            _viewModel.Page = 1;
            // InvokeAsync moves the re-render onto the component's dispatcher, which is needed
            // when this runs from the timer callback.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Restores the unfiltered view directly, apart from the active-only filter, without
        /// waiting for the timer. Because it runs as an event callback created for this component,
        /// Blazor re-renders afterwards.
        /// </summary>
        private void HandleClearSearchButton()
        {
            _viewModel.SearchText = String.Empty;
            _viewModel.IsClearSearchButtonVisible = false;

            if (_viewModel.IsActiveOnly)
            {
                // Keeps only locations with at least one active item when active-only is on,
                // matching the filter in PerformSearch.
                _viewModel.ListItems = new List<LocationPickerLocations.ListItemViewModel>(_listItemCache.Where(x => x.ActiveQuantity > 0).ToList());
            }
            else
            {
                _viewModel.ListItems = new List<LocationPickerLocations.ListItemViewModel>(_listItemCache.ToList());
            }
        }

        /// <summary>
        /// Guid.Empty is the default Id of ListItemViewModel. Such rows are never reported to the
        /// parent.
        /// </summary>
        private async Task HandleItemSelected(ListItemViewModel item)
        {
            if (item.Id != Guid.Empty)
            {
                await OnSelected.InvokeAsync(item.Id);
            }
        }

        /// <summary>
        /// Flips the filter and the button text together. It then re-runs PerformSearch at once so
        /// the list matches the new state without waiting for the timer.
        /// </summary>
        private async Task HandleActiveOnlyButton()
        {
            _viewModel.IsActiveOnly = !_viewModel.IsActiveOnly;
            _activeOnlyButtonText = _viewModel.IsActiveOnly ? L("SHOW ALL") : L("ACTIVE ONLY");

            await PerformSearch();
        }

        /// <summary>
        /// Passes the text key and any format arguments to the localization service, which is used
        /// for all visible labels.
        /// </summary>
        private string L(string s, params object[] args) => LocalizationService.Localize(s, args);
    }
}
