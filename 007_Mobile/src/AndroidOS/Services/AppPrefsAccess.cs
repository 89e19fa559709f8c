/*
 * Stores and reads ints, longs, strings and GUIDs in one private Android shared-preferences file,
 * opening it anew on every call. Each setter writes one key and commits synchronously, so the
 * value is on disk when the call returns. Each getter returns the caller's default when the key is
 * absent.
 */
using Fabric.Services;
using System;
using Android.App;
using static System.DateTimeKind;

namespace Mobile.AndroidOS.Services
{
    public class AppPrefsAccess : IAppPrefsAccess
    {
        /// <summary>
        /// LogService reads this same file name when it dumps every setting into a log report.
        /// </summary>
        private const string PrefsName = "CorePrefs";

        public void SetInt(string key, int value)
        {
            var editor = Application.Context.GetSharedPreferences(PrefsName, 0).Edit();
            editor.PutInt(key, value);
            editor.Commit();
        }
        public int GetInt(string key, int defaultValue)
        {
            return Application.Context.GetSharedPreferences(PrefsName, 0).GetInt(key, defaultValue);
        }

        public void SetLong(string key, long value)
        {
            var editor = Application.Context.GetSharedPreferences(PrefsName, 0).Edit();
            editor.PutLong(key, value);
            editor.Commit();
        }
        public long GetLong(string key, long defaultValue)
        {
            return Application.Context.GetSharedPreferences(PrefsName, 0).GetLong(key, defaultValue);
        }

        public void SetString(string key, string value)
        {
            var editor = Application.Context.GetSharedPreferences(PrefsName, 0).Edit();
            editor.PutString(key, value);
            editor.Commit();
        }
        public string GetString(string key, string defaultValue)
        {
            return Application.Context.GetSharedPreferences(PrefsName, 0).GetString(key, defaultValue);
        }

        /// <summary>
        /// GUIDs are kept in their string form, so GetGuid has to parse them back.
        /// </summary>
        public void SetGuid(string key, Guid value)
        {
            var editor = Application.Context.GetSharedPreferences(PrefsName, 0).Edit();
            editor.PutString(key, value.ToString());
            editor.Commit();
        }
        public Guid GetGuid(string key, Guid defaultValue)
        {
            // An absent key yields null, and null or any unparsable text makes TryParse fail, so
            // defaultValue is returned.
            return Guid.TryParse(Application.Context.GetSharedPreferences(PrefsName, 0).GetString(key, null), out var value) ? value : defaultValue;
        }
    }
}
