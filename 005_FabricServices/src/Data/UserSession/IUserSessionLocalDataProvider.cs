/*
 * Per-user key-value storage contract: each value is addressed by a user id plus a string key,
 * written through typed Put overloads and read back through one getter per type.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Services.Data.UserSession
{
    public interface IUserSessionLocalDataProvider
    {
        void Put(Guid userId, string key, string value);

        void Put(Guid userId, string key, long value);

        void Put(Guid userId, string key, bool value);

        void Put(Guid userId, string key, DateTime value);

        void Put(Guid userId, string key, IEnumerable<Guid> value);
        
        void Put(Guid userId, string key, Guid value);

        string GetString(Guid userId, string key);
        
        /// <summary>
        /// Value-type getters return nullable types, so an absent entry can come back as null
        /// instead of 0 or false.
        /// </summary>
        long? GetLong(Guid userId, string key);

        bool? GetBool(Guid userId, string key);
        
        DateTime? GetDateTime(Guid userId, string key);

        IEnumerable<Guid> GetGuids(Guid userId, string key);
        
        Guid? GetGuid(Guid userId, string key);
    }
}
