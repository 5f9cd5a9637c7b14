/*
 * Rewrites a JSON reply before mapping it to T: each entry of a top-level "notifications" array
 * whose "content" reads as "[]" or as an empty string gets a null content, and the edited object
 * is then converted to T.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PushManager
{
    public class FixConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                JToken jToken = JObject.Load(reader);

                // Skipped if the object has no "notifications" array, because indexing a missing
                // key yields null.
                foreach (var notifications in jToken["notifications"] ?? new JArray())
                {
                    if (notifications["content"]?.ToString() != "[]" && notifications["content"]?.ToString() != string.Empty)
                        continue;
                    notifications["content"] = null;
                }
                return jToken.ToObject<T>();
            }

            // A reply that does not start with an object, such as a top-level array, gives null
            // instead of a T.
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
