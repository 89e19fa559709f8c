/*
 * Snapshot of an employee's event with location, cost code and meal break state; EventDateTime is
 * kept as a string, not a DateTime.
 */
namespace Fabric.Model.DataObjects;

public class KnownEvent
{
    public Employee Employee { get; set; }

    public string LocationName { get; set; }

    public System.Guid LocationGuid { get; set; }

    public string CostCodeName { get; set; }

    public System.Guid CostCodeGuid { get; set; }

    public string EventDateTime { get; set; }

    public bool IsOnMealBreak { get; set; }

    public bool EmployeeHasMealBreakPolicy { get; set; }
}
