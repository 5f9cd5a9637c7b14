/*
 * Deserializes JSON objects into one of several registered types, choosing the type from the
 * string value of a named property in each object. The constructors fill a map from property
 * values to types. ReadJson loads the token and returns null for JSON null. For an array it builds
 * a list and resolves each element through GetCastedValue; a single object is resolved the same
 * way. Writing is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public class JsonPropertyToTypeConverter : JsonConverter
    {
        /// <summary>
        /// Name of the property read from each JSON object to pick its target type.
        /// </summary>
        private string jsonProperty;
        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so each property value can
        /// be registered only once.
        /// </summary>
        private Dictionary<string, Type> valueTodestinationTypes = new Dictionary<string, Type>();

        public JsonPropertyToTypeConverter(string jsonProperty, params Type[] destinationTypes)
        {
            this.jsonProperty = jsonProperty;
            foreach (Type type in destinationTypes)
            {
                // The key is the type's simple Name, so a type named Photo is chosen when the
                // property holds "Photo". Two types with the same Name in different namespaces
                // make this Add throw.
                valueTodestinationTypes.Add(type.Name, type);
            }
        }

        /// <summary>
        /// Takes alternating value and type pairs, such as ("image", typeof(X), "video",
        /// typeof(Y)). An odd count throws IndexOutOfRangeException at i + 1, and an element of the
        /// wrong kind throws InvalidCastException.
        /// </summary>
        public JsonPropertyToTypeConverter(string jsonProperty, params object[] stringsToTypes)
        {
            this.jsonProperty = jsonProperty;
            for (int i = 0; i < stringsToTypes.Length; i += 2)
            {
                string propValue = (string) stringsToTypes[i];
                Type valueType = (Type) stringsToTypes[i + 1];
                valueTodestinationTypes.Add(propValue, valueType);
            }
        }

        /// <summary>
        /// Accepts any type, so which members it handles depends only on where the converter is
        /// attached.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jsonToken = JToken.Load(reader);
            if (jsonToken.Type == JTokenType.Null)
            {
                return null;
            }

            if (jsonToken.Type == JTokenType.Array)
            {
                // For arrays, objectType must be generic with the element type as its first type
                // argument, as in IList<T>. A plain T[] has no GenericTypeArguments, so index 0
                // throws.
                IList list = ListUtils.CreateList(objectType.GenericTypeArguments[0]);
                List<JToken> jArray = jsonToken.ToList();
                foreach (JToken jToken in jArray)
                {
                    // Elements that cannot be resolved are added as null rather than skipped, so
                    // the list length matches the JSON array.
                    list.Add(GetCastedValue(jToken));
                }

                return list;
            }

            return GetCastedValue(jsonToken);
        }

        /// <summary>
        /// With jsonProperty "type" and {"type":"video",...}, this reads "video", looks up its type
        /// and converts the whole object. It returns null when the property is missing or empty,
        /// the value is not registered, or the conversion throws.
        /// </summary>
        private object GetCastedValue(JToken jToken)
        {
            string propertyValue = jToken[jsonProperty]?.ToString();
            if (!string.IsNullOrEmpty(propertyValue))
            {
                valueTodestinationTypes.TryGetValue(propertyValue, out Type type);
                if (type != null)
                {
                    try
                    {
                        // ToObject(type) without a serializer argument uses a default serializer,
                        // not the one passed to ReadJson.
                        return jToken.ToObject(type);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Serializing any member that uses this converter throws.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
