/*
 * Holds the settings for a meal break and the location, cost code and equipment Guids recorded
 * before the break. It is a plain settings holder with no behavior of its own.
 */
namespace Fabric.ViewModels;

public class MealBreakInfo
{
    public Guid PriorLocationGuid { get; set; }
    public Guid PriorCostCodeGuid { get; set; }
    public List<Guid> PriorEquipmentGuids { get; set; }
    public string ClockInEarlyBehavior { get; set; }
    public string ClockInEarlyMessage { get; set; }

    public int MealBreakDuration { get; set; }
    public int MealBreakTimeWorkedMinimum { get; set; }
    public bool NotifyBeforeBreak { get; set; }
    public bool NotifyBeforeBreakEnd { get; set; }
    public int NotifyBeforeBreakEndTime { get; set; }
    public int NotifyBeforeBreakTime { get; set; }
    public bool SpecifyMealBreakDuration { get; set; }
}
