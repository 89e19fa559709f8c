/*
 * A scheduled task with its id, names in three languages, and location with cost code.
 */
namespace Fabric.Model.DataObjects;

public class ScheduleTask
{
    public long Id { get; set; }
    public string NameEnglish { get; set; }
    public string NameSpanish { get; set; }
    public string NameFrench { get; set; }
    public ScheduleLocationAndCostCode LocationAndCostCode { get; set; }
}
