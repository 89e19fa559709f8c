/*
 * Loads cost codes and shows them in a Telerik list view with a search box, in either
 * single-select or multi-select mode, and reports the chosen ids through OnSelected.
 * CreateViewModels runs once from OnInitialized and fills _listItemCache. Searches copy matching
 * items from that cache into _viewModel.ListItems, and the two lists share the same item objects,
 * so a selection made while a search is active is kept in the cache. In single-select mode,
 * tapping a row reports at once. In multi-select mode, the result is reported only from the Done
 * action or the "Select All" row. The search runs on a timer callback, so it re-renders through
 * InvokeAsync.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Blazor.UI.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using System.Timers;
using Fabric.ViewModels.Utils;

namespace Fabric.Blazor.UI.Pages.CostCodePicker
{
    public class CostCodePickerCostCodes : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The two branches use separate sequence ranges (0–5 with 10–18, and 6–9 with 41–49),
            // so the renderer treats the multi-select and single-select trees as different
            // subtrees.
            if (MultiSelectCostCodes)
            {
                builder.OpenComponent<NavigationBar>(0);
                builder.AddComponentParameter(1, "Title", L("Cost Codes"));
                builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
                builder.AddComponentParameter(3, "ActionTitle", L("Done"));
                builder.AddComponentParameter(4, "OnAction", EventCallback.Factory.Create(this, HandleDoneButton));
                builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, OnClose));
                builder.CloseComponent();

                RenderListView(builder, 10, RenderMultiSelectItem);
            }
            else
            {
                builder.OpenComponent<NavigationBar>(6);
                builder.AddComponentParameter(7, "Title", L("Cost Codes"));
                builder.AddComponentParameter(8, "Mode", NavigationBar.Modes.Back);
                builder.AddComponentParameter(9, "OnClose", EventCallback.Factory.Create(this, OnClose));
                builder.CloseComponent();

                RenderListView(builder, 41, RenderSingleSelectItem);
            }
        }

        /// <summary>
        /// Takes sequence numbers from sequence to sequence+8. The page size of 250 matches the
        /// IsPageable threshold in CreateViewModels: with 251 items the pager appears, and with 250
        /// it does not. PageChanged writes the new page straight into the view model.
        /// </summary>
        private void RenderListView(RenderTreeBuilder builder, int sequence, RenderFragment<ListItemViewModel> itemTemplate)
        {
            builder.OpenComponent<TelerikListView<ListItemViewModel>>(sequence);
            builder.AddComponentParameter(sequence + 1, "Data", _viewModel.ListItems);
            builder.AddComponentParameter(sequence + 2, "Class", "standard-listview");
            builder.AddComponentParameter(sequence + 3, "Pageable", _viewModel.IsPageable);
            builder.AddComponentParameter(sequence + 4, "PageSize", 250);
            builder.AddComponentParameter(sequence + 5, "Page", _viewModel.Page);
            builder.AddComponentParameter(sequence + 6, "PageChanged", EventCallback.Factory.Create<int>(this, value => _viewModel.Page = value));
            builder.AddComponentParameter(sequence + 7, "HeaderTemplate", (RenderFragment)RenderSearchBox);
            builder.AddComponentParameter(sequence + 8, "Template", itemTemplate);
            builder.CloseComponent();
        }

        /// <summary>
        /// Rendered as the list view's header. Text changes go to HandleSearchText, which delays
        /// the search, and the clear icon shows only after a search on non-blank text has run.
        /// </summary>
        private void RenderSearchBox(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "textbox-icon-container");

            builder.OpenComponent<TelerikTextBox>(2);
            builder.AddComponentParameter(3, "Value", _viewModel.SearchText);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleSearchText));
            builder.AddComponentParameter(5, "Placeholder", L("Search"));
            builder.CloseComponent();

            if (_viewModel.IsClearSearchButtonVisible)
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

        /// <summary>
        /// The row with Guid.Empty is the "Select All" row and gets no checkbox. For every other
        /// row, the checkbox reads and writes item.IsSelected directly, and a click on the row goes
        /// to HandleMultiItemSelected.
        /// </summary>
        private RenderFragment RenderMultiSelectItem(ListItemViewModel item) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "standard-listview-item");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => HandleMultiItemSelected(item)));

            if (item.Id != Guid.Empty)
            {
                builder.OpenComponent<TelerikCheckBox<bool>>(3);
                builder.AddComponentParameter(4, "Value", item.IsSelected);
                builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => item.IsSelected = value));
                builder.AddComponentParameter(6, "ValueExpression", (Expression<Func<bool>>)(() => item.IsSelected));
                builder.CloseComponent();
            }

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "entity-label");
            builder.AddContent(9, item.Title);
            builder.CloseElement();

            builder.CloseElement();
        };

        /// <summary>
        /// A click toggles the item and reports the selection at once through
        /// HandleSingleItemSelected.
        /// </summary>
        private RenderFragment RenderSingleSelectItem(ListItemViewModel item) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "standard-listview-item");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => HandleSingleItemSelected(item)));

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "entity-label");
            builder.AddContent(5, item.Title);
            builder.CloseElement();

            builder.CloseElement();
        };

        protected override void OnInitialized()
        {
            // The handler runs on a timer thread, not the renderer's thread, which is why
            // PerformSearch re-renders through InvokeAsync.
            _searchTimer.Elapsed += async (e, a) => await PerformSearch();

            CreateViewModels();
        }

        [Parameter]
        public EventCallback OnClose { get; set; }

        [Parameter]
        public EventCallback<List<Guid>> OnSelected { get; set; }

        [Parameter]
        public List<Guid> PreviousSelectedGuids { get; set; } = new();

        [Parameter]
        public Guid? GroupGuid { get; set; }

        [Parameter]
        public string GroupName { get; set; }
       
        [Parameter]
        public bool MultiSelectCostCodes { get; set; }

        [Parameter]
        public Guid? LocationId { get; set; }

        /// <summary>
        /// Applied to each fetched code before list items are built. By default it keeps every
        /// code.
        /// </summary>
        [Parameter]
        public Func<CostCode, bool> Filter { get; set; } = (_) => true;

        [Inject]
        IAppPrefsService AppPrefsService { get; set; }

        [Inject]
        INativeDataService NativeDataService { get; set; }

        [Inject]
        ILocalizationService LocalizationService { get; set; }

        /// <summary>
        /// _viewModel is replaced in CreateViewModels. _listItemCache keeps the full list,
        /// including any "Select All" row, and every search and selection reads from it.
        /// </summary>
        private RootViewModel _viewModel = new();
        private List<ListItemViewModel> _listItemCache = new();
        /// <summary>
        /// A one-shot timer of 1000 ms. Restarting it on each keystroke delays the search until
        /// typing pauses.
        /// </summary>
        private readonly System.Timers.Timer _searchTimer = new System.Timers.Timer(1000) { AutoReset = false };

        /// <summary>
        /// Picks the source in this order: the group (passing LocationId along), then the
        /// location's viewset, then all cost codes. Items listed in PreviousSelectedGuids start
        /// selected, and a null list is allowed.
        /// </summary>
        private void CreateViewModels()
        {
            IList<CostCode> costCodes = new List<CostCode>();

            if (GroupGuid.HasValue)
            {
                costCodes = NativeDataService.FetchCostCodesInGroup(GroupGuid.Value, LocationId);
            }
            else if (LocationId.HasValue)
            {
                costCodes = NativeDataService.FetchCostCodesInViewset(LocationId.Value);
            }
            else
            {
                costCodes = NativeDataService.FetchAllCostCodes();
            }

            _listItemCache = costCodes.Where(Filter).Select(e => new ListItemViewModel()
            {
                Title = StringFormatting.FormatCostCodeName(e.Name, e.Number, AppPrefsService),
                Id = e.Id,
                IsSelected = PreviousSelectedGuids != null && PreviousSelectedGuids.Contains(e.Id)
            }).ToList();
            
            // Only a group opened in multi-select mode gets the "Select All" row, placed first. It
            // is added before IsPageable is computed, so it counts toward the threshold: 250 codes
            // plus this row makes 251, which turns paging on.
            if (GroupGuid.HasValue && MultiSelectCostCodes)
            {
                _listItemCache.Insert(0,  new ListItemViewModel
                {
                    Id = Guid.Empty,
                    Title = L("Select All") + " - " + GroupName
                });
            }

            _viewModel = new RootViewModel()
            {
                ListItems = _listItemCache,
                IsPageable = _listItemCache.Count > 250
            };
        }

        /// <summary>
        /// Stop followed by Start resets the countdown, so the search runs one second after the
        /// last change.
        /// </summary>
        private void HandleSearchText(string text)
        {
            _viewModel.SearchText = text;
            _searchTimer.Stop();
            _searchTimer.Start();
        }

        /// <summary>
        /// Matches case-insensitively on any substring of the formatted title. The "Select All" row
        /// is matched on its own title too. Resetting Page to 1 keeps the list from showing a page
        /// past the end of a shorter result.
        /// </summary>
        public async Task PerformSearch()
        {
            if (!string.IsNullOrWhiteSpace(_viewModel.SearchText))
            {
                _viewModel.IsClearSearchButtonVisible = true;
                _viewModel.ListItems = _listItemCache.Where(x => x.Title.IndexOf(_viewModel.SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }
            else
            {
                _viewModel.ListItems = _listItemCache.ToList();
                _viewModel.IsClearSearchButtonVisible = false;
            }

            _viewModel.Page = 1;

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Tapping the "Select All" row returns every real code, whatever their checkboxes show.
        /// Other rows only toggle, and nothing is reported until Done.
        /// </summary>
        private async void HandleMultiItemSelected(ListItemViewModel item)
        {
            if (item.Id == Guid.Empty)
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
            // The toggle happens before PerformSelection scans the whole cache. The reported list
            // therefore also holds any items preselected through PerformSelection's source data,
            // and tapping an already selected item removes it.
            item.IsSelected = !item.IsSelected;
            await PerformSelection();
        }

        public async Task HandleDoneButton()
        {
            await PerformSelection();
        }

        /// <summary>
        /// Reads _listItemCache rather than the filtered list, so items hidden by the current
        /// search are still counted. With returnAll, the Guid.Empty marker row is left out.
        /// </summary>
        public async Task PerformSelection(bool returnAll = false)
        {
            List<Guid> selectedIds;
            
            if (returnAll)
            {
                selectedIds = _listItemCache.Where(e => e.Id != Guid.Empty).Select(e => e.Id).ToList();
            }
            else
            {
                selectedIds = _listItemCache.Where(e => e.IsSelected).Select(e => e.Id).ToList();
            }
            
            await OnSelected.InvokeAsync(selectedIds);
        }

        /// <summary>
        /// Restores the full list right away, without waiting for the timer. The event callback
        /// that calls this method makes the component re-render.
        /// </summary>
        private void HandleClearSearchButton()
        {
            _viewModel.SearchText = string.Empty;
            _viewModel.IsClearSearchButtonVisible = false;
            _viewModel.ListItems = _listItemCache.ToList();
        }

        /// <summary>
        /// Passes the text and any format arguments to the localization service.
        /// </summary>
        private string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

        /// <summary>
        /// Per-page UI state. ListItems is the list currently shown: either the full cache or the
        /// last search result.
        /// </summary>
        private class RootViewModel
        {
            public bool IsClearSearchButtonVisible { get; set; }
            public string SearchText { get; set; } = string.Empty;
            public int Page { get; set; }
            public bool IsPageable { get; set; }
            public List<ListItemViewModel> ListItems = new();
        }


        /// <summary>
        /// A single row. An Id of Guid.Empty marks the "Select All" row rather than a cost code.
        /// </summary>
        private class ListItemViewModel
        {
            public bool IsSelected { get; set; }
            public string Title { get; set; } = string.Empty;
            public Guid Id { get; set; } = Guid.Empty;
        }
    }
}
