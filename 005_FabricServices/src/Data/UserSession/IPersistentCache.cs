/*
 * Defines a typed key-value store with one Put overload per value type. The getters for value
 * types return nullable results, and strings and guid lists come back as reference types.
 */
namespace Fabric.Services.Data.UserSession
{
    public interface IPersistentCache
    {
        DateTime? GetDateTime(string key);
        IEnumerable<Guid> GetGuids(string key);
        string GetString(string key);
        long? GetLong(string key);
        bool? GetBool(string key);
        Guid? GetGuid(string key);
        void Put(string key, string value);
        void Put(string key, long value);
        void Put(string key, bool value);
        void Put(string key, DateTime value);
        void Put(string key, IEnumerable<Guid> value);
        void Put(string key, Guid value);
    }
}
