/*
 * Shows the recently used equipment so the user can pick from it. In multi-select mode each row
 * has a checkbox, and a Done action sends the checked ids. In single-select mode tapping a row
 * sends the ids at once. Rows are fetched once at initialization, and the ids in
 * PreviousSelectedGuids start out checked. An empty result shows a "No recent items" message
 * instead of a list. Both modes report through OnSelected with the same id-gathering step.
 */
using System.Linq;
using System.Linq.Expressions;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Blazor.UI.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.EquipmentPicker;

public class EquipmentPickerRecents : ComponentBase
{
    [Inject] INativeDataService NativeDataService { get; set; }
    [Inject] ILocalizationService LocalizationService { get; set; }

    [Parameter] public EventCallback OnClose { get; set; }
    [Parameter] public EventCallback<List<Guid>> OnSelected { get; set; }
    /// <summary>
    /// Read only while the rows are built during initialization; a later change to this parameter
    /// does not re-mark the rows.
    /// </summary>
    [Parameter] public List<Guid> PreviousSelectedGuids { get; set; } = [];
    [Parameter] public bool MultiSelectEquipment { get; set; }

    /// <summary>
    /// IsListVisible is fixed when the rows are built and is not recomputed on later renders.
    /// </summary>
    class RootViewModel
    {
        public bool IsListVisible { get; set; }
        public string SearchText { get; set; } = string.Empty;
        public List<ListItemViewModel> ListItems = [];
    }

    class ListItemViewModel
    {
        public bool IsSelected { get; set; }
        public string Title { get; set; } = string.Empty;
        public Guid Id { get; set; } = Guid.Empty;
    }

    RootViewModel _viewModel = new();
    List<ListItemViewModel> _listItemCache = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_viewModel.IsListVisible)
        {
            // Only multi-select gets a Done action, because single-select sends its result as soon
            // as a row is tapped.
            if (MultiSelectEquipment)
            {
                builder.OpenComponent<NavigationBar>(0);
                builder.AddComponentParameter(1, "Title", L("Recents"));
                builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
                builder.AddComponentParameter(3, "ActionTitle", L("Done"));
                builder.AddComponentParameter(4, "OnAction", EventCallback.Factory.Create(this, HandleDoneButton));
                builder.AddComponentParameter(5, "OnClose", OnClose);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<NavigationBar>(6);
                builder.AddComponentParameter(7, "Title", L("Recents"));
                builder.AddComponentParameter(8, "Mode", NavigationBar.Modes.Back);
                builder.AddComponentParameter(9, "OnClose", OnClose);
                builder.CloseComponent();
            }

            // The mode picks the row template: checkbox rows or plain tappable rows. The early
            // returns keep the empty-state markup out of the tree.
            if (MultiSelectEquipment)
            {
                builder.OpenComponent<TelerikListView<ListItemViewModel>>(10);
                builder.AddComponentParameter(11, "Data", _viewModel.ListItems);
                builder.AddComponentParameter(12, "Class", "standard-listview");
                builder.AddComponentParameter(13, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder => RenderMultiSelectItem(itemBuilder, item)));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<TelerikListView<ListItemViewModel>>(24);
            builder.AddComponentParameter(25, "Data", _viewModel.ListItems);
            builder.AddComponentParameter(26, "Class", "standard-listview");
            builder.AddComponentParameter(27, "Template", (RenderFragment<ListItemViewModel>)(item => itemBuilder => RenderSingleSelectItem(itemBuilder, item)));
            builder.CloseComponent();
            return;
        }

        // Reached only when the fetch returned no rows; the back button still works through
        // OnClose.
        builder.OpenComponent<NavigationBar>(32);
        builder.AddComponentParameter(33, "Title", L("Recents"));
        builder.AddComponentParameter(34, "Mode", NavigationBar.Modes.Back);
        builder.AddComponentParameter(35, "OnClose", OnClose);
        builder.CloseComponent();

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "center-in-parent");
        builder.OpenElement(39, "div");
        builder.AddContent(40, L("No recent items"));
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Checkbox state lives on the row object itself, so it survives re-renders and is what
    /// HandleDoneButton reads.
    /// </summary>
    void RenderMultiSelectItem(RenderTreeBuilder builder, ListItemViewModel item)
    {
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "standard-listview-item");

        builder.OpenComponent<TelerikCheckBox<bool>>(16);
        builder.AddComponentParameter(17, "Value", item.IsSelected);
        builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { item.IsSelected = value; }));
        // Supplies the expression that @bind-Value would generate, pairing Value and ValueChanged
        // to the row's IsSelected property.
        builder.AddComponentParameter(19, "ValueExpression", (Expression<Func<bool>>)(() => item.IsSelected));
        builder.CloseComponent();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "entity-label");
        builder.AddContent(23, item.Title);
        builder.CloseElement();

        builder.CloseElement();
    }

    void RenderSingleSelectItem(RenderTreeBuilder builder, ListItemViewModel item)
    {
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "standard-listview-item");
        // Tapping anywhere on the row sends the selection right away; there is no visible selected
        // state.
        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleSingleItemSelected(item)));
        builder.AddContent(31, item.Title);
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        CreateViewModels();
    }

    void CreateViewModels()
    {
        var items = NativeDataService.FetchRecentEquipment();

        _listItemCache = items.Select(e => new ListItemViewModel()
        {
            Title = e.Name,
            Id = e.Id,
            IsSelected = PreviousSelectedGuids.Contains(e.Id),
        })
        .ToList();

        _viewModel = new RootViewModel()
        {
            ListItems = _listItemCache,
            IsListVisible = _listItemCache.Any(),
        };
    }

    /// <summary>
    /// Gathers the ids of every checked row in list order and sends them to OnSelected, including
    /// rows pre-checked from PreviousSelectedGuids.
    /// </summary>
    public async Task HandleDoneButton()
    {
        var selectedGuids = _viewModel.ListItems
            .Where(x => x.IsSelected)
            .Select(x => x.Id)
            .ToList();

        await OnSelected.InvokeAsync(selectedGuids);
    }

    /// <summary>
    /// Marks the tapped row, then reuses the multi-select gathering. Example: if
    /// PreviousSelectedGuids holds A and the user taps B, OnSelected receives both A and B, in list
    /// order.
    /// </summary>
    private async Task HandleSingleItemSelected(ListItemViewModel item)
    {
        item.IsSelected = true;
        await HandleDoneButton();
    }

    /// <summary>
    /// Passes the key and any format arguments to the localization service.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
