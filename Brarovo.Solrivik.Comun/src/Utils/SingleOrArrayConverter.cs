using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Esta clase es una solucion para un problema con un serializador, por eso posee el fragmento de codigo mal
    /// residenciado en el metodo ReadJson, cuando el objeto tenga que ser serializado como lista se hara con list
    /// </summary>
    public class SingleOrArrayConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(List<T>));
        }

        /// <summary>
        /// Returns a List&lt;T&gt; for either a JSON array or a single value, so callers always see
        /// a list or null.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Array)
            {
                return token.ToObject<List<T>>();
            }

            try
            {
                var itemAux = token.ToObject<T>();

                // A default or empty-text single item counts as absent and yields null, not a
                // one-element list.
                if (Equals(itemAux, default(T)) || string.IsNullOrEmpty(itemAux.ToString()))
                {
                    return null;
                }

                return new List<T> { itemAux };
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A one-element list is written as a bare value, matching the single-item shape
            // ReadJson accepts.
            var list = (List<T>)value;
            if (list.Count == 1)
                value = list[0];

            serializer.Serialize(writer, value);
        }

        public override bool CanWrite => true;
    }
}
