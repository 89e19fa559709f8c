namespace Fabric.Services.Data.UserSession
{
    /// <summary>
    /// The signed-in employee's ids, an in-memory cache and a cache that is kept on the device.
    /// </summary>
    public interface ISession
    {
        Guid EmployeeId { get; }
        Guid CompanyId { get; }
        string InstallId { get; }
        Dictionary<string, object> Cache { get; }
        IPersistentCache PersistentCache { get; }
    }
}
