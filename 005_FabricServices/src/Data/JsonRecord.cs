using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace Fabric.Services.Data
{
    /// <summary>
    /// A SQLite row that keeps its object as JSON in one column; the key columns of the derived
    /// records are read from the object.
    /// </summary>
    public abstract class JsonRecord<T>
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new PlainObjectConverter() },
        };

        protected JsonRecord() { }

        protected JsonRecord(T value)
        {
            Value = value;
        }

        [Ignore]
        public T Value { get; set; }

        public string Json
        {
            get => JsonConvert.SerializeObject(Value, Settings);
            set => Value = value == null ? default : JsonConvert.DeserializeObject<T>(value, Settings);
        }

        protected static Guid UnNull(Guid? value) => value ?? Guid.Empty;

        protected static bool UnNull(bool? value) => value ?? false;

        protected static DateTime UnNull(DateTime? value) => value ?? DateTime.MinValue;

        /// <summary>
        /// Reads values typed as object back as plain values, and arrays as lists of them, so a
        /// stored list comes back as a list and not as a JSON node.
        /// </summary>
        class PlainObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(object);

            public override bool CanWrite => false;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return Plain(JToken.Load(reader));
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            static object Plain(JToken token) => token switch
            {
                JArray array => array.Select(Plain).ToList(),
                JObject obj => obj.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
                JValue value => value.Value,
                _ => null,
            };
        }
    }
}
