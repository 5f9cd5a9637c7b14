/*
 * Carries only a field key, for referring to a field by reference.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class FieldForm
    {
        [JsonProperty("key")]
        public string Key { get; set; }
    }
}
