/*
 * Lets a JSON list accept either an array or a lone value. An array is read with the ordinary list
 * handling, and any other token is read as one item and wrapped in a new list.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Fabric.Services.Utils
{
    /// <summary>
    /// Reads a list that the server sends either as an array or as a single item.
    /// </summary>
    public class NonStrictArrayConverter<T> : JsonConverter<T> where T : System.Collections.IList, new()
    {
        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.StartArray)
            {
                // The copied options leave this converter out, so the serializer uses its built-in
                // list handling instead of calling Read again.
                return JsonSerializer.Deserialize<T>(ref reader, RemoveThis(options));
            }

            var list = new T();
            // The item type is the first generic argument, e.g. List<int> reads an int; a
            // non-generic list reads an object.
            var itemType = typeof(T).IsGenericType ? typeof(T).GetGenericArguments()[0] : typeof(object);
            list.Add(JsonSerializer.Deserialize(ref reader, itemType, options));
            return list;
        }

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, value, RemoveThis(options));
        }

        private JsonSerializerOptions RemoveThis(JsonSerializerOptions options)
        {
            var copy = new JsonSerializerOptions(options);
            copy.Converters.Remove(this);
            return copy;
        }
    }
}
