using Newtonsoft.Json;
using System;
using System.Collections;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Writes a list leaving out the entries of type T (and, in a list of lists, the entries of T
    /// inside each inner list), so marker items never reach the JSON.
    /// </summary>
    public class IEnumerableIgnoreTypeConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(IEnumerable).IsAssignableFrom(objectType);
        }

        public override bool CanRead => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            WriteList(writer, (IEnumerable)value, serializer);
        }

        private void WriteList(JsonWriter writer, IEnumerable list, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (var item in list)
            {
                if (item is T)
                {
                    continue;
                }

                if (item is IEnumerable innerList && !(item is string))
                {
                    WriteList(writer, innerList, serializer);
                }
                else
                {
                    serializer.Serialize(writer, item);
                }
            }
            writer.WriteEndArray();
        }
    }
}
