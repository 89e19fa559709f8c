namespace Fabric.Blazor.UI.Pages.TimeCard;

/// <summary>
/// The fields of the add-time form whose changes re-run the start/stop validation.
/// </summary>
public interface IAddTimeForm
{
    DateTime? Start { get; set; }
    DateTime? Stop { get; set; }
    bool IsClockOutOn { get; set; }
    DateTime? MealBreakTime { get; set; }
}
