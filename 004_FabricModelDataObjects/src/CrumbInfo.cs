/*
 * A map point given by latitude and longitude, with an integer Kind.
 */
namespace Fabric.Model.DataObjects;

public class CrumbInfo
{
    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public int Kind { get; set; }
}
