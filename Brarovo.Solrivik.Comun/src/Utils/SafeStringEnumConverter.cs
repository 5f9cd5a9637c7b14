using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// A StringEnumConverter that gives the default value passed to it when the JSON holds a name
    /// the enum does not know, instead of making deserialization fail.
    /// </summary>
    public class SafeStringEnumConverter : StringEnumConverter
    {
        public object DefaultValue { get; }

        public SafeStringEnumConverter(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                return DefaultValue;
            }
        }
    }
}
