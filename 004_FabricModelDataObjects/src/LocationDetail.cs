using System;

namespace Fabric.Model.DataObjects;

/// <summary>
/// Full location record with contact and address.
/// </summary>
[Serializable]
public class LocationDetail
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Number { get; set; }

    public string Comments { get; set; }

    public string Contact { get; set; }

    public string HomePhone { get; set; }

    public string MobilePhone { get; set; }

    public string Email { get; set; }

    public string Address1 { get; set; }

    public string Address2 { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Zip { get; set; }

    public double? Latitude { get; set; }

    public double? Longitude { get; set; }

    /// <summary>
    /// True when the location is active.
    /// </summary>
    public bool Status { get; set; }
}
