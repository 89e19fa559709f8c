/*
 * Shows the employees returned by the native data service's recent-employees fetch, keeps only
 * those passing the Filter parameter, and reports the chosen employee ids through OnSelected.
 * CreateViewModels runs once at initialization. It builds one list item per employee and
 * pre-checks those whose ids appear in PreviousSelectedGuids. BuildRenderTree then draws a
 * back-style navigation bar plus either the list or a "No recent items" message when nothing
 * passes the filter. In multi-select mode, clicks toggle items and a Done action sends every
 * selected id. In single-select mode, a click marks the item and sends at once. The displayed list
 * and the cache used to enable Done are the same object, so a toggle is seen by both.
 */
using System.Linq.Expressions;

using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.ViewModels.Extensions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.EmployeePicker;

public class EmployeePickerRecents : ComponentBase
{
    #region Private Fields

    /// <summary>
    /// Replaced in CreateViewModels; until then IsListVisible is false, so a render would show the
    /// empty state.
    /// </summary>
    private RootViewModel _viewModel = new RootViewModel();
    /// <summary>
    /// Assigned as _viewModel.ListItems in CreateViewModels, so both names refer to one list and
    /// selection changes through either are visible to the other.
    /// </summary>
    private List<ListItemViewModel> _listItemCache = new List<ListItemViewModel>();
    /// <summary>
    /// Bound to the navigation bar's action; recomputed at initialization and after each
    /// multi-select click.
    /// </summary>
    private bool _isActionEnabled = false;

    #endregion Private Fields

    #region Public Properties

    [Parameter]
    public EventCallback OnClose { get; set; }

    [Parameter]
    public EventCallback<List<Guid>> OnSelected { get; set; }

    /// <summary>
    /// May be null, in which case no item starts selected.
    /// </summary>
    [Parameter]
    public List<Guid> PreviousSelectedGuids { get; set; }

    [Parameter]
    public bool MultiSelectEmployees { get; set; }

    /// <summary>
    /// Applied to each recent employee before list items are built; the default keeps every
    /// employee.
    /// </summary>
    [Parameter]
    public Func<Employee, bool> Filter { get; set; } = _ => true;

    #endregion Public Properties

    #region Injected Services

    [Inject]
    private IAppPrefsService AppPrefsService { get; set; }

    [Inject]
    private INativeDataService NativeDataService { get; set; }

    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    #endregion Injected Services

    #region Life Cycle

    /// <summary>
    /// Items are built only here, so later changes to Filter or PreviousSelectedGuids parameters do
    /// not rebuild the list.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        CreateViewModels();
    }

    #endregion Life Cycle

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_viewModel.IsListVisible)
        {
            if (MultiSelectEmployees)
            {
                // The multi-select header adds a Done action wired to HandleDoneButton; the
                // single-select header has none because a row click completes the selection.
                builder.OpenComponent<NavigationBar>(0);
                builder.AddComponentParameter(1, "Title", L("Recents"));
                builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
                builder.AddComponentParameter(3, "ActionTitle", L("Done"));
                builder.AddComponentParameter(4, "IsActionEnabled", _isActionEnabled);
                builder.AddComponentParameter(5, "OnAction", EventCallback.Factory.Create(this, HandleDoneButton));
                builder.AddComponentParameter(6, "OnClose", EventCallback.Factory.Create(this, OnClose));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NavigationBar>(7);
                builder.AddComponentParameter(8, "Title", L("Recents"));
                builder.AddComponentParameter(9, "Mode", NavigationBar.Modes.Back);
                builder.AddComponentParameter(10, "OnClose", EventCallback.Factory.Create(this, OnClose));
                builder.CloseComponent();
            }

            builder.OpenElement(11, "div");
            if (MultiSelectEmployees)
            {
                builder.OpenComponent<TelerikListView<ListItemViewModel>>(12);
                builder.AddComponentParameter(13, "Data", _viewModel.ListItems);
                builder.AddComponentParameter(14, "Class", "standard-listview");
                // A row click toggles the item through HandleMultiItemSelected, while the checkbox
                // separately binds IsSelected through ValueChanged and ValueExpression.
                builder.AddComponentParameter(15, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder =>
                {
                    itemBuilder.OpenElement(16, "div");
                    itemBuilder.AddAttribute(17, "class", "standard-listview-item");
                    itemBuilder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleMultiItemSelected(item)));
                    itemBuilder.OpenComponent<TelerikCheckBox<bool>>(19);
                    itemBuilder.AddComponentParameter(20, "Value", item.IsSelected);
                    itemBuilder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => item.IsSelected = value));
                    itemBuilder.AddComponentParameter(22, "ValueExpression", (Expression<Func<bool>>)(() => item.IsSelected));
                    itemBuilder.CloseComponent();
                    itemBuilder.OpenElement(24, "div");
                    itemBuilder.AddAttribute(25, "class", "entity-label");
                    itemBuilder.AddContent(26, item.Title);
                    itemBuilder.CloseElement();
                    itemBuilder.CloseElement();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<TelerikListView<ListItemViewModel>>(27);
                builder.AddComponentParameter(28, "Data", _viewModel.ListItems);
                builder.AddComponentParameter(29, "Class", "standard-listview");
                builder.AddComponentParameter(30, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder =>
                {
                    itemBuilder.OpenElement(31, "div");
                    itemBuilder.AddAttribute(32, "class", "standard-listview-item");
                    itemBuilder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleSingleItemSelected(item)));
                    itemBuilder.OpenElement(34, "div");
                    itemBuilder.AddAttribute(35, "class", "entity-label");
                    itemBuilder.AddContent(36, item.Title);
                    itemBuilder.CloseElement();
                    itemBuilder.CloseElement();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
            // Returning here keeps the empty-state markup below from also rendering.
            return;
        }

        // Reached only when no recent employee passed Filter.
        builder.OpenComponent<NavigationBar>(37);
        builder.AddComponentParameter(38, "Title", L("Recents"));
        builder.AddComponentParameter(39, "Mode", NavigationBar.Modes.Back);
        builder.AddComponentParameter(40, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.CloseComponent();
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "center-in-parent");
        builder.OpenElement(44, "div");
        builder.AddContent(45, L("No recent items"));
        builder.CloseElement();
        builder.CloseElement();
    }

    #endregion Rendering

    #region Event Handlers

    public async Task HandleDoneButton()
    {
        // Ids come out in list order, which is the order the fetch returned after filtering.
        var selected = _viewModel.ListItems.Where(x => x.IsSelected).Select(x => x.Id).ToList();

        await OnSelected.InvokeAsync(selected);
    }

    private void HandleMultiItemSelected(ListItemViewModel item)
    {
        item.IsSelected = !item.IsSelected;
        // With multi-select on, Done is enabled only while some item is selected. For example,
        // turning off the only checked item of three gives false. With multi-select off, the
        // expression is always true.
        _isActionEnabled = !MultiSelectEmployees || MultiSelectEmployees && _listItemCache.Any(i => i.IsSelected);
    }

    private async Task HandleSingleItemSelected(ListItemViewModel item)
    {
        // HandleDoneButton gathers every selected item, so the ids sent also include any items
        // pre-selected from PreviousSelectedGuids.
        item.IsSelected = true;
        await HandleDoneButton();
    }

    #endregion Event Handlers

    #region ViewModel Creation

    private void CreateViewModels()
    {
        var recentEmployees = NativeDataService.FetchRecentEmployees();

        // Each item takes its display name from FormatName using the app preferences. It is
        // selected when PreviousSelectedGuids contains its id, and unselected when that list is
        // null.
        _listItemCache = recentEmployees.Where(Filter).Select(e => new ListItemViewModel
            {
                Title = e.FormatName(AppPrefsService),
                Id = e.EmployeeId,
                IsSelected = PreviousSelectedGuids?.Contains(e.EmployeeId) ?? false
            })
           .ToList();

        // IsListVisible is false when filtering leaves no items, which switches rendering to the
        // empty-state message.
        _viewModel = new RootViewModel
        {
            ListItems = _listItemCache,
            IsListVisible = _listItemCache.Any()
        };

        // Same rule as in HandleMultiItemSelected, so pre-selected items can enable Done before
        // any click.
        _isActionEnabled = !MultiSelectEmployees || MultiSelectEmployees && _listItemCache.Any(i => i.IsSelected);

    }

    #endregion ViewModel Creation

    #region Conveniences

    /// <summary>
    /// Passes the text and any format arguments to the localization service; every visible string
    /// in this component goes through it.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

    private class RootViewModel
    {
        public string SearchText { get; set; } = string.Empty;

        public List<ListItemViewModel> ListItems = [];

        public bool IsListVisible { get; set; }
    }

    private class ListItemViewModel
    {
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// Holds Guid.Empty only until CreateViewModels sets it from the employee's EmployeeId.
        /// </summary>
        public Guid Id { get; set; } = Guid.Empty;

        public bool IsSelected { get; set; }
    }

    #endregion Conveniences
}
