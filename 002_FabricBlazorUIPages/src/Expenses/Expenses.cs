/*
 * Renders the expenses page. On first initialization it loads expenses from the native data
 * service into a list and shows them in a Telerik panel bar. Each item gets a header with sent
 * status, date, type, employee and a rounded amount, and an expandable body with a details table,
 * an edit button for unsent items, and comments. The render tree is built by hand: the panel bar's
 * header and content templates call per-expense render methods, and those use regions so their
 * sequence numbers restart at zero. The add and edit buttons only navigate to other routes.
 */
using System.Globalization;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.LoaderService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.Expenses;

[Route("/expenses")]
public class Expenses : ComponentBase
{
    #region Injections
    [Inject]
    private INativeDataService NativeDataService { get; set; }

    [Inject]
    private ILoaderService LoaderService { get; set; }

    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }
    #endregion

    #region Cascading Parameters
    [CascadingParameter]
    protected IBlazorHostAccess HostAccess { get; set; }

    [CascadingParameter]
    private TelerikNotification NotificationService { get; set; }
    #endregion

    #region Private Fields
    /// <summary>
    /// Collection of Expense entities to display.
    /// </summary>
    private List<Expense> _expenseList = new();
    #endregion

    #region Component Lifecycle
    /// <summary>
    /// Blazor can render once before the awaited fetch completes, so the empty-state message may
    /// show until the list arrives.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();

        await FetchDataAsync();
    }
    #endregion

    #region Component Methods
    /// <summary>
    /// The loader is shown before the service call and hidden only after the list is replaced and
    /// the panel bar rebound; a re-render is then requested.
    /// </summary>
    private async Task FetchDataAsync()
    {
        LoaderService.Show();

        var expenses = await NativeDataService.FetchExpenses();

        // Replaces the previous list with a new materialized one, which BuildRenderTree passes as
        // the panel bar's Data.
        _expenseList = expenses.ToList();

        // PanelBarRef stays null until the first render captures it, so on the first load the
        // rebind is skipped and the data reaches the panel bar through its Data parameter.
        if (PanelBarRef != null)
        {
            PanelBarRef.Rebind();
        }

        LoaderService.Hide();

        StateHasChanged();
    }
    #endregion

    #region User Actions
    private void OnAddExpenseClicked()
    {
        NavigationManager.NavigateTo("/expenses/add");
    }

    private void OnEditExpenseClicked(Expense expense)
    {
        // The edit route carries the expense's Guid, so the edit page knows which record to load.
        NavigationManager.NavigateTo($"/expenses/edit/{expense.Guid}");
    }
    #endregion

    #region Localization
    /// <summary>
    /// Every piece of user-visible text goes through this helper, including the detail row titles
    /// passed to RenderDetailRow.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
    #endregion

    #region Razor Element References
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree and used by FetchDataAsync to call
    /// Rebind.
    /// </summary>
    private TelerikPanelBar? PanelBarRef { get; set; }
    #endregion

    #region Rendering
    /// <summary>
    /// Sequence numbers are fixed literals at each call site so Blazor's diff can match frames
    /// between renders. The optional empty-state block keeps its own numbers (14–17), so the frames
    /// after it keep theirs whether or not it renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Expenses"));
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Close);
        // The null-conditional call makes Close do nothing when no host is cascaded.
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, () => HostAccess?.Dismiss()));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "form-default form-background");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "content-container");

        builder.OpenComponent<TelerikButton>(8);
        builder.AddComponentParameter(9, "Class", "full-width");
        builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddExpenseClicked));
        builder.AddComponentParameter(11, "ThemeColor", "primary");
        builder.AddComponentParameter(12, "FillMode", "solid");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Add Expense").ToUpper())));
        builder.CloseComponent();

        // The message appears only for an empty list; the panel bar below is still rendered, with
        // no items.
        if (_expenseList.Count == 0)
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "center-horizontally-in-parent expenses-empty");
            builder.AddContent(16, L("No expenses to display"));
            builder.AddContent(17, ".");
            builder.CloseElement();
        }

        // Closes content-container only; the panel bar sits directly inside the outer
        // form-background div.
        builder.CloseElement();

        builder.OpenComponent<TelerikPanelBar>(18);
        // List<Expense> is passed as IEnumerable<object>, so the templates receive each item as
        // object and cast it back to Expense.
        builder.AddComponentParameter(19, "Data", (IEnumerable<object>)_expenseList);
        builder.AddComponentParameter(20, "Class", "border-bottom-small");
        builder.AddAttribute(21, "PanelBarBindings", (RenderFragment)(bindings =>
        {
            bindings.OpenComponent<PanelBarBinding>(0);
            bindings.AddAttribute(1, "HeaderTemplate", (RenderFragment<object>)(context => header => RenderExpenseHeader(header, context as Expense)));
            bindings.AddAttribute(2, "ContentTemplate", (RenderFragment<object>)(context => content => RenderExpenseContent(content, context as Expense)));
            bindings.CloseComponent();
        }));
        // Runs after the panel bar instance exists, giving FetchDataAsync a handle to refresh it.
        builder.AddComponentReferenceCapture(22, value => PanelBarRef = (TelerikPanelBar)value);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderExpenseHeader(RenderTreeBuilder builder, Expense expense)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "panel-header-container");

        // The two branches give RenderStatus different region sequences (2 and 3), so the diff
        // treats a status change as replacing one region with the other.
        if (expense.IsSent)
        {
            RenderStatus(builder, 2, "icon-status icon-success success-color", SvgIcon.CheckOutline, L("Sent"));
        }
        else
        {
            RenderStatus(builder, 3, "icon-status icon-error error-color", SvgIcon.ExclamationCircle, L("Unsent"));
        }

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "expense-date");

        // No culture is passed, so the month abbreviation follows the current culture.
        var date = expense.CreatedDate.Date.ToString("MMM d, yyyy");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "header");
        builder.AddContent(8, date);
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "sub-header");
        builder.AddContent(11, expense.TypeName);
        builder.AddContent(12, "/");
        builder.AddContent(13, expense.EmployeeName);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "header expense-amount");
        builder.AddContent(16, "$");
        // The amount is rounded up to a whole number and grouped with en-US separators after a
        // literal "$". For example, 1234.01 becomes 1235, shown as "$1,235", while the details
        // table shows "$1,234.01". A value of -12.5 rounds up to -12 and shows as "$-12".
        builder.AddContent(17, Math.Ceiling(expense.Amount).ToString("N0", CultureInfo.CreateSpecificCulture("en-US")));
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Wrapping the output in a region lets the inner sequence numbers start at 0 without clashing
    /// with the caller's; the caller chooses the region's own sequence.
    /// </summary>
    private void RenderStatus(RenderTreeBuilder builder, int sequence, string cssClass, ISvgIcon icon, string text)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", cssClass);

        builder.OpenComponent<TelerikSvgIcon>(2);
        builder.AddComponentParameter(3, "Icon", icon);
        builder.AddComponentParameter(4, "Size", "md");
        builder.CloseComponent();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "status-sub-header");
        builder.AddContent(7, text);
        builder.CloseElement();

        builder.CloseElement();

        builder.CloseRegion();
    }

    private void RenderExpenseContent(RenderTreeBuilder builder, Expense expense)
    {
        // The details use en-US currency format "C", with the symbol and two decimals, unlike the
        // rounded header amount.
        var culture = CultureInfo.CreateSpecificCulture("en-US");

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "panel-content-container");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "panel-content-wrapper");

        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "expense-details-header");
        builder.AddContent(6, L("Expense Details"));
        builder.CloseElement();

        // The edit button is rendered only for unsent expenses; sent ones have no way into the
        // edit route from here.
        if (!expense.IsSent)
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "expense-not-sent");

            builder.OpenComponent<TelerikButton>(9);
            // The lambda captures this item's expense, so each panel's button navigates to that
            // expense's own edit route.
            builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnEditExpenseClicked(expense)));
            builder.AddComponentParameter(11, "ThemeColor", "primary");
            builder.AddComponentParameter(12, "FillMode", "solid");
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, L("Edit").ToUpper())));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.CloseElement();

        builder.OpenElement(14, "table");
        // Each row gets its own region sequence (15–20), so its inner frames can reuse the same
        // numbers 0–6.
        RenderDetailRow(builder, 15, "Date", expense.CreatedDate.ToString("MMM d, yyyy"), true);
        RenderDetailRow(builder, 16, "Employee", expense.EmployeeName, true);
        RenderDetailRow(builder, 17, "Location", expense.LocationName, true);
        RenderDetailRow(builder, 18, "Type", expense.TypeName, true);
        RenderDetailRow(builder, 19, "Amount", expense.Amount.ToString("C", culture), true);
        // Only the Comments title is rendered in the table; the comment text follows in a
        // paragraph after the table.
        RenderDetailRow(builder, 20, "Comments", null, false);
        builder.CloseElement();

        builder.OpenElement(21, "p");
        builder.AddAttribute(22, "class", "expense-details-comments");
        builder.AddContent(23, expense.Comments);
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// When showValue is false the second cell is left out entirely, so that row has a single cell.
    /// </summary>
    private void RenderDetailRow(RenderTreeBuilder builder, int sequence, string title, string? value, bool showValue)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "tr");

        builder.OpenElement(1, "td");
        builder.AddAttribute(2, "class", "content-title-bold");
        // The title is localized as a key, while the colon is appended separately and is never
        // localized.
        builder.AddContent(3, L(title));
        builder.AddContent(4, ":");
        builder.CloseElement();

        if (showValue)
        {
            builder.OpenElement(5, "td");
            builder.AddContent(6, value);
            builder.CloseElement();
        }

        builder.CloseElement();

        builder.CloseRegion();
    }
    #endregion
}
