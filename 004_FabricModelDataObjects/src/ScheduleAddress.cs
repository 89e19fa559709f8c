namespace Fabric.Model.DataObjects;

/// <summary>
/// Address of a scheduled event's location. Blank parts are null.
/// </summary>
public class ScheduleAddress
{
    public string Street1 { get; set; }
    public string Street2 { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string ZipCode { get; set; }
}
