using System;
using Fabric.Model.DataObjects;

namespace Fabric.Services
{
    /// <summary>
    /// Provides platform-agnostic access to platform-specific underlying APIs for simple user application preferences
    /// </summary>
    public interface IAppPrefsAccess
    {
        /// <summary>
        /// Each getter returns defaultValue when the key has no stored value.
        /// </summary>
        int GetInt(string key, int defaultValue);

        void SetInt(string key, int value);

        long GetLong(string key, long defaultValue);

        void SetLong(string key, long value);

        void SetString(string key, string value);

        string GetString(string key, string defaultValue);

        /// <summary>
        /// Guids are stored per key like the other types.
        /// </summary>
        void SetGuid(string key, Guid value);

        Guid GetGuid(string key, Guid defaultValue);
    }
}
