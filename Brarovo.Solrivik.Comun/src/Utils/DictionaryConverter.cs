using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Reads a JSON object into a Dictionary&lt;string, object&gt;: plain values become their .NET
    /// value (string, long, double, bool or null), while arrays and nested objects stay as JArray
    /// and JObject. Writing uses the default serialization of the dictionary.
    /// </summary>
    public class DictionaryConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(Dictionary<string, object>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var jObject = JObject.Load(reader);
            var dictionary = new Dictionary<string, object>();

            foreach (var property in jObject.Properties())
            {
                dictionary[property.Name] = property.Value is JValue value ? value.Value : property.Value;
            }

            return dictionary;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
