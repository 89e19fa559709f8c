using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fabric.Services
{
    /// <summary>
    /// Named values handed to a screen and back, carried between .NET and the native side as a JSON
    /// object. A missing value reads as the type's default.
    /// </summary>
    public class Extras
    {
        readonly JObject _values;

        public static Extras Empty => new Extras();

        public Extras()
        {
            _values = new JObject();
        }

        public Extras(string json)
        {
            _values = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
        }

        public static Extras Create(string key, object value)
        {
            var extras = new Extras();
            extras.Put(key, value);
            return extras;
        }

        /// <summary>
        /// Guids are kept as text, dates in round-trip form, and lists as arrays.
        /// </summary>
        public void Put(string key, object value)
        {
            _values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        public bool HasExtra(string key) => _values.ContainsKey(key);

        public string GetString(string key) => Get(key)?.ToString();

        public bool GetBool(string key) => Get(key)?.ToObject<bool>() ?? false;

        public int GetInt(string key) => Get(key)?.ToObject<int>() ?? 0;

        public double GetDouble(string key) => Get(key)?.ToObject<double>() ?? 0;

        public DateTime GetDateTime(string key) => Get(key)?.ToObject<DateTime>() ?? default;

        public Guid GetGuid(string key) => Get(key)?.ToObject<Guid>() ?? Guid.Empty;

        public List<Guid> GetGuidList(string key) => Get(key)?.ToObject<List<Guid>>() ?? new List<Guid>();

        public List<string> GetStringList(string key) => Get(key)?.ToObject<List<string>>() ?? new List<string>();

        public string ToJson() => _values.ToString(Formatting.None);

        JToken Get(string key)
        {
            var token = _values[key];
            return token == null || token.Type == JTokenType.Null ? null : token;
        }
    }
}
