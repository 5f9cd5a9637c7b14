/*
 * Reads a JSON object into T after turning empty "content" values inside its "notifications" array
 * into null. CanConvert accepts every type and WriteJson throws, so the converter only serves
 * reading.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GarroRia.Plugin.PushNotification
{
    public class FixConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(
            JsonReader reader,
            Type objectType,
            object existingValue,
            JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                var obj = JObject.Load(reader);

                // Skipped if "notifications" is missing, because indexing a missing key yields null.
                // Each item must be an object for the "content" indexer to work.
                foreach (var item in obj["notifications"] ?? new JArray())
                {
                    // An empty JArray prints as "[]" and an empty string value prints as empty
                    // text; items with no "content" give null here and are left as they are.
                    if (item["content"]?.ToString() == "[]" ||
                        item["content"]?.ToString() == string.Empty)
                    {
                        item["content"] = null;
                    }
                }

                // ToObject<T>() binds with a default serializer, not the one passed in, so that
                // serializer's settings and converters do not apply.
                return obj.ToObject<T>();
            }

            // Any token other than a start-of-object, a JSON null included, yields null.
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
