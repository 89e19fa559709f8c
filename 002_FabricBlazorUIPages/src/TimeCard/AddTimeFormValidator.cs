/*
 * Hooks into a Blazor EditForm's EditContext and writes time-entry validation errors into a
 * ValidationMessageStore. Initialize stores the context, the localization service and a
 * comma-separated list of already-approved dates, then subscribes to the context's
 * validation-requested and field-changed events; Dispose removes those same handlers. On either
 * event the store is cleared, the shared start/stop rules run and the context is notified so
 * messages redraw, and a full validation request also demands at least one of Start,
 * MealBreakStart or Stop. Initialize must run before any event fires, because the rules
 * dereference the context, store and service with null-forgiving operators.
 */
using Fabric.Base;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Fabric.Blazor.UI.Pages.TimeCard;

/// <summary>
/// Class that runs AddTimeForm validation.
/// </summary>
public class AddTimeFormValidator : ComponentBase, IDisposable
{
  [CascadingParameter]
  EditContext? CurrentEditContext { get; set; }

  [Parameter]
  public ILocalizationService? LocalizationService { get; set; }

  [Parameter]
  public string DatesWithDailyApproval { get; set; } = string.Empty;

  private ValidationMessageStore? _messageStore;
  /// <summary>
  /// Handlers are kept in fields so Dispose can remove the exact delegate instances that were
  /// added; removing a fresh lambda would match nothing.
  /// </summary>
  private EventHandler<ValidationRequestedEventArgs>? _validationRequested;
  private EventHandler<FieldChangedEventArgs>? _fieldChanged;

  protected override void OnInitialized()
  {
    // Without an enclosing EditForm or other cascading EditContext there is nothing to subscribe
    // to, so the component fails at initialization.
    if (CurrentEditContext == null)
    {
      throw new InvalidOperationException(
          $"{nameof(AddTimeFormValidator)} requires a cascading " +
          $"parameter of type {nameof(EditContext)}. For example, you can use " +
          $"{nameof(AddTimeFormValidator)} inside an {nameof(EditForm)}.");
    }

    Initialize(CurrentEditContext, LocalizationService, DatesWithDailyApproval);
  }

  // Allows for it to be explicitly initialized if OnInitialized fails
  // during tests
  public void Initialize(EditContext context, ILocalizationService localizationService, string datesWithDailyApproval)
  {
    DatesWithDailyApproval = datesWithDailyApproval;
    LocalizationService = localizationService;
    CurrentEditContext = context;

    // The store is bound to this context, so clearing it removes only the messages this validator
    // added.
    _messageStore = new ValidationMessageStore(context);

    _validationRequested = (_, _) => OnValidationRequested();
    _fieldChanged = (_, y) => ValidateField(y);

    CurrentEditContext.OnValidationRequested += _validationRequested;
    CurrentEditContext.OnFieldChanged += _fieldChanged;
  }

  private void OnValidationRequested()
  {
    // Clearing first drops messages from the previous run so fixed errors disappear.
    _messageStore?.Clear();
    ValidateStartStop();
    if (CurrentEditContext?.Model is AddTime.AddTimeForm atf)
    {
      if (!atf.Start.HasValue && !atf.MealBreakStart.HasValue && !atf.Stop.HasValue)
      {
        // The empty-entry message is attached to the Start field even when only Stop would be
        // filled in.
        _messageStore?.Add(CurrentEditContext.Field(nameof(atf.Start)), LocalizationService!.Localize("Start or Stop must have a value."));
      }
    }
    CurrentEditContext?.NotifyValidationStateChanged();
  }

  private void ValidateField(FieldChangedEventArgs fieldChangedArgs)
  {
    // Only fields that feed the start/stop rules trigger revalidation; edits to any other field
    // leave the current messages as they are.
    if (fieldChangedArgs.FieldIdentifier.FieldName == nameof(IAddTimeForm.Start) ||
      fieldChangedArgs.FieldIdentifier.FieldName == nameof(IAddTimeForm.Stop) ||
      fieldChangedArgs.FieldIdentifier.FieldName == nameof(IAddTimeForm.IsClockOutOn) ||
      fieldChangedArgs.FieldIdentifier.FieldName == nameof(IAddTimeForm.MealBreakTime))
    {
      _messageStore?.Clear();
      ValidateStartStop();
      CurrentEditContext?.NotifyValidationStateChanged();
    }
  }


  /// <summary>
  /// Adds AddTimeForm validation messages to the message store
  /// </summary>
  private void ValidateStartStop()
  {
    var atf = CurrentEditContext!.Model as AddTime.AddTimeForm;
    // In meal-break mode the meal break start replaces Start as the start that is compared, after
    // ToZeroSeconds is applied.
    var start = (atf!.IsMealBreak ? atf!.MealBreakStart : atf.Start)?.ToZeroSeconds();
    var startFieldId = CurrentEditContext.Field(nameof(atf.Start));
    var stopFieldId = CurrentEditContext.Field(nameof(atf.Stop));
    // An empty or whitespace setting yields an empty list; a malformed entry makes DateOnly.Parse
    // throw.
    var datesApprovedByDay = string.IsNullOrWhiteSpace(DatesWithDailyApproval) ? [] : DatesWithDailyApproval.Split(',').Select(d => DateOnly.Parse(d)).ToList();

    // The limit is 23:59 today. The branches form one else-if chain, so at most one start/stop
    // message is added per run.
    if (start is not null && start > DateTime.Today.AddDays(1).AddMinutes(-1))
    {
      _messageStore!.Add(startFieldId, LocalizationService!.Localize($"Start cannot be set in the future"));
    }
    else if (start is not null && (start < atf.TimeCardStartDate || start > atf.TimeCardEndDate))
    {
      _messageStore!.Add(startFieldId, LocalizationService!.Localize($"Start must be between {atf.TimeCardStartDate:MMM d} and {atf.TimeCardEndDate:MMM d}"));
    }
    else if (start is null && atf.Stop is not null && atf.Stop > DateTime.Today.AddDays(1).AddMinutes(-1))
    {
      // Stop is checked for the future only when there is no start.
      _messageStore!.Add(stopFieldId, LocalizationService!.Localize($"Stop cannot be set in the future"));
    }
    else if (start is not null && atf.Stop is not null && start >= atf.Stop)
    {
      // Equal values count as invalid, so 09:00 to 09:00 is rejected.
      _messageStore!.Add(stopFieldId, LocalizationService!.Localize($"You've entered an invalid time"));
    }
    else if (start is not null && atf.Stop is not null)
    {
      // Start 08:00 and stop 20:30 gives 12.5 hours, which is rejected when MaxTimeSpan is 12.
      if ((atf.Stop.Value - start.Value).TotalHours > atf.MaxTimeSpan)
      {
        _messageStore!.Add(stopFieldId, LocalizationService!.Localize($"Time span cannot be greater than {atf.MaxTimeSpan} hours."));
      }
    }
    else if (atf.Stop is not null && (atf.Stop > atf.MaxStopTime || atf.Stop < atf.MinStopTime))
    {
      // This branch is reached only when start is null, so a stop-only entry is bounded by
      // MinStopTime and MaxStopTime instead.
      _messageStore!.Add(stopFieldId, LocalizationService!.Localize($"Stop must be between {atf.MinStopTime} and {atf.MaxStopTime}"));
    }
    else if (atf.Start is not null && datesApprovedByDay!.Contains(DateOnly.FromDateTime(atf.Start.Value))
      || atf.Stop is not null && datesApprovedByDay!.Contains(DateOnly.FromDateTime(atf.Stop.Value)))
    {
      // This rule runs only if no earlier rule matched, and it checks atf.Start rather than the
      // meal-break start.
      _messageStore!.Add(startFieldId, LocalizationService!.Localize("This date is already approved. Please pick a different date."));
    }
  }

  public void Dispose()
  {
    // The handler fields are set only in Initialize, so a Dispose that runs without a prior
    // Initialize hits the null context.
    CurrentEditContext!.OnValidationRequested -= _validationRequested;
    CurrentEditContext!.OnFieldChanged -= _fieldChanged;
  }
}
