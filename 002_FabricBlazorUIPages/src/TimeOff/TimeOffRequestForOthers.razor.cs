/*
 * Shows another employee's time off plan balances and their request list under a close-only
 * navigation bar titled with that employee's name. On initialization it looks up the employee,
 * builds the title and loads plan balances from the remote provider. The render tree shows one
 * card per plan, or an empty-state message, followed by a requests list shown on behalf of the
 * employee. When a card or the list asks for a refresh, the balances are reloaded, the captured
 * list instance reloads its own data, and the page re-renders.
 */
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects.TimeOff;
using Fabric.Services;
using Fabric.Services.Data.TimeOff;
using Fabric.ViewModels.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.TimeOff;

public class TimeOffRequestForOthers : ComponentBase
{
    /// <summary>
    /// Added as an attribute to each element this component renders itself, so the component's
    /// scoped style rules match them.
    /// </summary>
    private const string ScopeId = "b-1wuqyvlxs8";

    private List<PlanBalance> _planBalances { get; set; } = new();
    /// <summary>
    /// Starts as an unrendered instance; the reference capture in BuildStackContent replaces it
    /// with the rendered list whenever the list renders.
    /// </summary>
    private TimeOffRequestsList _timeOffRequestsList = new();
    private string _title = "";
    /// <summary>
    /// Set only by RefetchData, so FetchData reloads the requests list on refreshes but not on the
    /// first load.
    /// </summary>
    private bool _refetchData;

    [Parameter] public Guid EmployeeGuid { get; set; }
    [Parameter] public EventCallback OnClose { get; set; }

    [Inject] IAppPrefsService AppPrefsService { get; set; }
    [Inject] private INativeDataService NativeDataService { get; set; }
    [Inject] ILocalizationService LocalizationService { get; set; }
    [Inject] IConnectivityService ConnectivityService { get; set; }
    [Inject] ITimeOffRemoteDataProvider TimeOffRemoteDataProvider { get; set; }
    [CascadingParameter] private TelerikNotification NotificationService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", _title);
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Close);
        // Wraps the parent's callback with this component as receiver, so the navigation bar can
        // invoke it.
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n\n");

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "container");
        builder.AddAttribute(7, ScopeId);

        builder.OpenComponent<TelerikStackLayout>(8);
        builder.AddComponentParameter(9, "Orientation", StackLayoutOrientation.Vertical);
        builder.AddComponentParameter(10, "Width", "100%");
        builder.AddComponentParameter(11, "Height", "100%");
        builder.AddComponentParameter(12, "HorizontalAlign", StackLayoutHorizontalAlign.Stretch);
        builder.AddComponentParameter(13, "Spacing", "8px");
        builder.AddAttribute(14, "ChildContent", (RenderFragment)BuildStackContent);
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void BuildStackContent(RenderTreeBuilder content)
    {
        foreach (var plan in _planBalances)
        {
            // Sequence numbers stay fixed inside the loop, so the renderer matches cards to plans
            // by position between renders.
            content.OpenComponent<TimeOffPlanCard>(15);
            content.AddComponentParameter(16, "Plan", plan);
            content.AddComponentParameter(17, "OnRefresh", EventCallback.Factory.Create(this, new Func<Task>(RefetchData)));
            content.CloseComponent();
        }

        // The list is empty both when the employee has no plans and when the first fetch failed,
        // because a failure leaves the list unchanged.
        if (_planBalances.Count <= 0)
        {
            content.OpenElement(18, "div");
            content.AddAttribute(19, "class", "text-center");
            content.AddAttribute(20, ScopeId);
            content.AddContent(21, L("No time off plans assigned"));
            content.CloseElement();
        }

        content.OpenElement(22, "div");
        content.AddAttribute(23, ScopeId);
        content.OpenElement(24, "span");
        content.AddAttribute(25, ScopeId);
        content.OpenElement(26, "b");
        content.AddAttribute(27, ScopeId);
        content.AddContent(28, L("My Requests"));
        content.CloseElement();
        content.CloseElement();
        content.CloseElement();
        content.AddMarkupContent(29, "\n        ");

        content.OpenComponent<TimeOffRequestsList>(30);
        content.AddComponentParameter(31, "EmployeeGuid", EmployeeGuid);
        content.AddComponentParameter(32, "SourceTab", TimeOffTabNumber.MyRequests);
        content.AddComponentParameter(33, "OnRefresh", new Func<Task>(RefetchData));
        content.AddComponentParameter(34, "OnBehalfOf", true);
        content.AddComponentReferenceCapture(35, value => _timeOffRequestsList = (TimeOffRequestsList)value);
        content.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Fetch the employee's name to use in the title
        var employee = NativeDataService.FetchAllEmployees().FirstOrDefault(x => x.EmployeeId == EmployeeGuid);
        // When no employee matches, FormatName is skipped and the null concatenates as an empty
        // string, so the title is just the localized "Request" followed by ": ".
        _title = _title = L("Request") + ": " + employee?.FormatName(AppPrefsService);
        await FetchData();
    }

    private async Task RefetchData()
    {
        _refetchData = true;
        await FetchData();
    }

    private async Task FetchData()
    {
        try
        {
            // Get the employee's plan balances
            var plans = await TimeOffRemoteDataProvider.GetPlanBalances(new List<Guid> { EmployeeGuid });
            _planBalances = plans.ToList();
        }
        catch (Exception ex)
        {
            // Errors while offline raise no notice, and the previous balances stay on screen.
            if (ConnectivityService.HasConnectivity)
            {
                NotificationService.ShowException(ex, ConnectivityService, LocalizationService);
            }
        }

        // During the first load the field still holds the placeholder instance, because the
        // reference capture only runs during rendering, so the list reload is limited to
        // refreshes.
        if (_refetchData)
        {
            _refetchData = false;
            await _timeOffRequestsList.ReFetchData();
        }
        
        // Needed because the list invokes a plain delegate rather than an EventCallback, and that
        // alone would not re-render this page.
        StateHasChanged();
    }

    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);
}
