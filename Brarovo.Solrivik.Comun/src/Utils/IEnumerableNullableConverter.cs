using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Reads a JSON list of T whose entries may be null (GraphQL lists do this when an item cannot
    /// be resolved): the null entries are left out, so callers only see real items.
    /// </summary>
    public class IEnumerableNullableConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(IEnumerable<T>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null)
            {
                return null;
            }

            var list = new List<T>();
            if (token.Type != JTokenType.Array)
            {
                list.Add(token.ToObject<T>(serializer));
                return list;
            }

            foreach (var item in token)
            {
                if (item.Type != JTokenType.Null)
                {
                    list.Add(item.ToObject<T>(serializer));
                }
            }

            return list;
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
