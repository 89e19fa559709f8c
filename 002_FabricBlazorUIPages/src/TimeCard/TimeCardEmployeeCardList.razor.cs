/*
 * Renders one TimeCardEmployeeCard per employee for the week being viewed, using time cards and
 * employees supplied by the parent. On every parameter set it rebuilds a list of weeks, each
 * pairing a week start date with one TimeCardItem per employee. Refresh then picks the week whose
 * start equals ViewStartDate, sorts it by employee name, saves that date in the session's
 * persistent cache and re-renders. Delete requests from the child cards are passed unchanged to
 * the parent's callback.
 */
using Fabric.ViewModels;
using Fabric.ViewModels.Extensions;
using Fabric.ViewModels.Utils;
using Fabric.Services;
using Fabric.Services.Data.NativeData;
using Fabric.Services.Data.UserSession;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.PanelBar.EventArgs;
using Fabric.Blazor.UI.Pages.TimeCard;
using Fabric.Services.Interfaces;
using Fabric.Model.DataObjects;
using LogService = Fabric.Services.ILogService;

namespace Fabric.Blazor.UI.Pages.TimeCard;

/// <summary>
/// The employee time card list.
/// </summary>
public class TimeCardEmployeeCardList : ComponentBase
{
  string _dialogTitle = "";

  string _dialogBody = "";

  [Parameter]
  public EventCallback<TimeCard.DeleteTimeCardRequest> InvokeDeleteTimeCard { get; set; }

  [Parameter]
  public List<Model.DataObjects.TimeCard>? TimeCardsFromParent { get; set; }

  [Parameter]
  public DateTime StartDateFromParent { get; set; }

  [Parameter]
  public DateTime ViewStartDate { get; set; }

  [Parameter]
  public DateTime ViewEndDate { get; set; }

  [Parameter]
  public int WeekCount { get; set; }

  [Parameter]
  public List<Employee>? Employees { get; set; }

  [Parameter]
  public bool ErroredGettingTimeCards { get; set; }

  [Inject]
  private ISessionService SessionService { get; set; } = default!;

  [Inject]
  private NavigationManager NavigationManager { get; set; } = default!;

  [Inject]
  private INativeDataService NativeDataService { get; set; }

  [Inject]
  private IAppPrefsService AppPrefsService { get; set; }

  [Inject]
  private IUserPermissionService UserPermissionService { get; set; }

  [Inject]
  private ILocalizationService LocalizationService { get; set; }

  /// <summary>
  /// The items currently rendered; they are replaced only when Refresh finds a matching week.
  /// </summary>
  private List<TimeCardItem> _employeeTimeCardList = new();

  /// <summary>
  /// One entry per week counted from StartDateFromParent, rebuilt from scratch on each parameter
  /// set.
  /// </summary>
  private IList<(DateTime startDate, List<TimeCardItem> timeCards)>? _weeks;

  private TimeCardItemRecord? _recordToDelete;

  private List<object> _dummyList = new() { new() };

  /// <summary>
  /// Cache key under which the start date of the displayed week is stored.
  /// </summary>
  private const string DateKey = "TimeCardViewModel.DateKey";

  private IPersistentCache? _persistentCache;

  protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
  {
    foreach (var employee in _employeeTimeCardList)
    {
      // Sequence numbers stay the same for every iteration, which is what Blazor's diffing expects
      // inside a loop.
      __builder.OpenComponent<TimeCardEmployeeCard>(0);
      __builder.AddComponentParameter(1, "ViewStartDate", ViewStartDate);
      __builder.AddComponentParameter(2, "ViewEndDate", ViewEndDate);
      __builder.AddComponentParameter(3, "TimeCardItem", employee);
      __builder.AddComponentParameter(4, "ErroredGettingTimeCards", ErroredGettingTimeCards);
      __builder.AddComponentParameter(5, "InvokeDeleteTimeCard", EventCallback.Factory.Create<Fabric.Blazor.UI.Pages.TimeCard.TimeCard.DeleteTimeCardRequest>(this, DeleteButtonHandler));
      __builder.CloseComponent();
    }
  }

  protected override void OnParametersSet()
  {
    // This is null when there is no current session, and Refresh then dereferences it with a
    // null-forgiving operator.
    _persistentCache = SessionService.CurrentSession?.PersistentCache;

    UpdateWeeks();

    Refresh();

  }

  private void OnItemRenderHandler(PanelBarItemRenderEventArgs args)
  {
    var item = args.Item as TimeCardItemDay;
    if (!item!.Records.Any())
    {
      // Day items with no records get this CSS class.
      args.Class = "no-expand-icon";
    }
  }

  private void UpdateWeeks()
  {
    // With WeekCount 3 and start day D, the weeks begin on D, D+7 and D+14; a WeekCount of 0 gives
    // an empty list.
    _weeks = Enumerable
      .Range(0, WeekCount)
      .Select(i =>
      {
        DateTime startDate = StartDateFromParent.AddDays(7 * i);
        // Cards are matched by exact equality with the week start, time part included.
        var weekTimeCards = TimeCardsFromParent!.Where(t => t.StartOfWeek == startDate);

        // Every employee gets an item even with no cards that week. The comparer then receives a
        // null employee for that employee, and Refresh re-sorts by name anyway.
        var employeeTimeCardItems = Employees!
        .Select(e => (e, weekTimeCards.Where(c => c.Employee!.EmployeeId == e.EmployeeId!)))
        .OrderBy(t => t.Item2.FirstOrDefault()?.Employee!, new EmployeeComparer(AppPrefsService))
        .Select(e =>
        {
          // Each item covers seven days from the week start and falls back to "-" when FormatName
          // returns null.
          TimeCardItem timeCardItem = new(e.Item2, startDate, startDate.AddDays(7), (e.e.FormatName(AppPrefsService) ?? "-"), e.e.EmployeeId, LocalizationService, AppPrefsService, UserPermissionService, NativeDataService.UserHasMealPolicy(e.e.EmployeeId), true);

          return timeCardItem;
        });

        return (startDate, employeeTimeCardItems.ToList());
      })
      .ToList();
  }

  public void Refresh()
  {
    var tuple = _weeks!.FirstOrDefault(x => x.startDate == ViewStartDate);
    // FirstOrDefault returns a tuple with default(DateTime) when no week matches, and the list,
    // the cache and the display are then left unchanged.
    if (tuple.startDate != default(DateTime))
    {
      _employeeTimeCardList = tuple
        .timeCards
        .OrderBy(x=>x.EmployeeName)
        .ToList();

      _persistentCache!.Put(DateKey, tuple.startDate);
      StateHasChanged();
    }
  }

  /// <summary>
  /// passes the delete request on to the parent
  /// </summary>
  private async Task DeleteButtonHandler(Fabric.Blazor.UI.Pages.TimeCard.TimeCard.DeleteTimeCardRequest deleteRequest)
  {
    // Forwards the request unchanged, so the parent handles the actual deletion.
    await InvokeDeleteTimeCard.InvokeAsync(deleteRequest);
  }

  string L(string s, params object[] args)
  {
    // Passes the format arguments straight to the localization service.
    return LocalizationService.Localize(s, args);
  }
}
