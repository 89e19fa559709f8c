/*
 * Tests whether a LocationDetail's Address1, City, State and Zip are all blank or any blank, with
 * null and empty counting alike.
 */
namespace Fabric.Model.DataObjects;

public static class LocationExtensions
{
    public static bool IsAddressMissing(this LocationDetail location) =>
        string.IsNullOrEmpty(location.Address1) &&
        string.IsNullOrEmpty(location.City) &&
        string.IsNullOrEmpty(location.State) &&
        string.IsNullOrEmpty(location.Zip);

    /// <summary>
    /// Any blank field suffices, so a missing address is also partial; with only Zip empty, partial
    /// is true and missing is false.
    /// </summary>
    public static bool IsAddressPartial(this LocationDetail location) =>
        string.IsNullOrEmpty(location.Address1) ||
        string.IsNullOrEmpty(location.City) ||
        string.IsNullOrEmpty(location.State) ||
        string.IsNullOrEmpty(location.Zip);
}
