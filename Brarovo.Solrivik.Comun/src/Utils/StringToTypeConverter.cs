/*
 * Json.NET converter for values stored as JSON text inside a string. On read, a string token is
 * parsed again into the target type and a plain object is populated directly; on write, the value
 * is serialized to a JSON string and written as that string.
 */
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.Comun.Utils
{
    public class StringToTypeConverter : JsonConverter
    {
        public override bool CanRead
        {
            get { return true; }
        }
        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value != null && reader.ValueType == typeof(string))
            {
                return JsonConvert.DeserializeObject((string)reader.Value, objectType);
            }
            else if (reader.TokenType == JsonToken.StartObject)
            {
                // An existing instance is reused; otherwise the contract's default creator builds
                // one.
                existingValue = existingValue ?? serializer.ContractResolver.ResolveContract(objectType).DefaultCreator();
                serializer.Populate(reader, existingValue);
                return existingValue;
            }

            // Any other token, such as a number, array or null, yields null.
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, JsonConvert.SerializeObject(value));
        }
    }
}
