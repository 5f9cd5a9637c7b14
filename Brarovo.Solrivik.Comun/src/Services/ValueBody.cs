using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Request body holding a single value: {"value": ...}.
    /// </summary>
    public class ValueBody<T>
    {
        [JsonProperty("value")]
        public T Value { get; set; }

        public ValueBody(T value)
        {
            Value = value;
        }
    }
}
