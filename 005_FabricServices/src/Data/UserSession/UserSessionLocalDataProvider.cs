using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.UserSession;

namespace Fabric.Services.Data.UserSession
{
    /// <summary>
    /// Stores each user's key/value cache as a single CacheRecord row; each Put rewrites that whole
    /// row.
    /// </summary>
    public class UserSessionLocalDataProvider : IUserSessionLocalDataProvider
    {
        ISqliteDb Db { get; set; }

        public UserSessionLocalDataProvider(ISqliteDb db)
        {
            Db = db;
        }

        public void Put(Guid userId, string key, string value)
        {
            Put(userId, key, (object)value);
        }

        public void Put(Guid userId, string key, long value)
        {
            Put(userId, key, (object)value);
        }

        public void Put(Guid userId, string key, bool value)
        {
            Put(userId, key, (object)value);
        }

        public void Put(Guid userId, string key, DateTime value)
        {
            Put(userId, key, (object)value);
        }

        public void Put(Guid userId, string key, IEnumerable<Guid> value)
        {
            // Copied into an array so the stored value does not depend on a lazy or later-changed
            // sequence.
            Put(userId, key, (object)value.ToArray());
        }

        public void Put(Guid userId, string key, Guid value)
        {
            Put(userId, key, (object)value);
        }

        public void Put(Guid userId, string key, double value)
        {
            Put(userId, key, (object)value);
        }

        /// <summary>
        /// Returns the string value for the specified user and key.
        /// </summary>
        /// <returns>The string value.</returns>
        /// <param name="key">Value key.</param>
        /// <param name="userId">User identifier.</param>
        public string GetString(Guid userId, string key)
        {
            return Get(userId, key) as string;
        }

        /// <summary>
        /// Returns the long value for the specified user and key.
        /// </summary>
        /// <returns>The long value.</returns>
        /// <param name="key">Value key.</param>
        /// <param name="userId">User identifier.</param>
        public long? GetLong(Guid userId, string key)
        {
            return Get(userId, key) as long?;
        }

        /// <summary>
        /// Returns the bool value for the specified user and key.
        /// </summary>
        /// <returns>The bool value.</returns>
        /// <param name="key">Value key.</param>
        /// <param name="userId">User identifier.</param>
        public bool? GetBool(Guid userId, string key)
        {
            return Get(userId, key) as bool?;
        }

        /// <summary>
        /// Returns the DateTime value for the specified user and key.
        /// </summary>
        /// <returns>The DateTime value.</returns>
        /// <param name="key">Value key.</param>
        /// <param name="userId">User identifier.</param>
        public DateTime? GetDateTime(Guid userId, string key)
        {
            return Get(userId, key) as DateTime?;
        }

        /// <summary>
        /// Returns the Guid values for the specified user and key.
        /// </summary>
        /// <returns>The Guid values.</returns>
        /// <param name="key">Value key.</param>
        /// <param name="userId">User identifier.</param>
        public IEnumerable<Guid> GetGuids(Guid userId, string key)
        {
            // Stored Guid lists are read back as a sequence of strings, so each element is parsed;
            // a missing key yields null rather than an empty sequence.
            return (Get(userId, key) as IEnumerable<object>)?.Select(s => Guid.Parse((string)s));
        }

        /// <summary>
        /// Returns the Guid value for the specified user and key.
        /// </summary>
        /// <returns>The Guid value.</returns>
        /// <param name="key">Value key.</param>
        /// <param name="userId">User identifier.</param>
        public Guid? GetGuid(Guid userId, string key)
        {
            // A Guid comes back from storage as a string; null or empty gives null, and any other
            // non-Guid text makes Guid.Parse throw.
            var guidString = Get(userId, key) as string;
            return (!string.IsNullOrEmpty(guidString) ? Guid.Parse(guidString) : (Guid?)null);
        }

        /// <summary>
        /// Returns the Double value for the specified user and key.
        /// </summary>
        /// <returns>The Double value.</returns>
        /// <param name="key">Value key.</param>
        /// <param name="userId">User identifier.</param>
        public double? GetDouble(Guid userId, string key)
        {
            return Get(userId, key) as double?;
        }

        /// <summary>
        /// Reads the current row, changes one key and writes the whole row back, so two writers
        /// working at once can overwrite each other's keys.
        /// </summary>
        void Put(Guid userId, string key, object value)
        {
            var userCacheRecord = GetOrCreate(userId);
            userCacheRecord.Value.Data[key] = value;
            Db.InsertOrReplace(userCacheRecord);
        }

        object Get(Guid userId, string key)
        {
            var userCacheRecord = GetOrCreate(userId);
            // A missing key gives null, and each typed getter then returns null as well.
            if (!userCacheRecord.Value.Data.ContainsKey(key))
                return null;
            return userCacheRecord.Value.Data[key];
        }

        /// <summary>
        /// Always returns a record with non-null Value and Data, writing a repaired or new row
        /// first so later reads find it.
        /// </summary>
        CacheRecord GetOrCreate(Guid userId)
        {
            var result = Db.SelectOne<CacheRecord>(u => u.UserId == userId);
            var cache = new Cache
            {
                UserId = userId,
                Data = new Dictionary<string, object>(),
            };

            if (result == null)
            {
                result = new CacheRecord(cache);
            }
            else if (result.Value == null)
            {
                result.Value = cache;
            }
            else if (result.Value.Data == null)
            {
                result.Value.Data = cache.Data;
            }
            else
            {
                // A complete row needs no write, so plain reads stay read-only.
                return result;
            }

            Db.InsertOrReplace(result);
            return result;
        }
    }
}
