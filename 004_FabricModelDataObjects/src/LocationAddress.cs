namespace Fabric.Model.DataObjects;

/// <summary>
/// Address of a schedule location, with its position when known.
/// </summary>
public class LocationAddress
{
    public string AddressLine1 { get; set; }
    public string AddressLine2 { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Zip { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
}
