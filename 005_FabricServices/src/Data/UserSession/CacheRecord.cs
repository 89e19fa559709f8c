using Fabric.Model.DataObjects;
using SQLite;

namespace Fabric.Services.Data.UserSession
{
    /// <summary>
    /// One user's persistent cache, stored as one row.
    /// </summary>
    public class CacheRecord : JsonRecord<Cache>
    {
        public CacheRecord() { }

        public CacheRecord(Cache cache) : base(cache) { }

        [PrimaryKey, NotNull]
        public Guid UserId
        {
            get => UnNull(Value?.UserId);
            set { }
        }
    }
}
