/*
 * Legacy UUID record: Uuid holds the encrypted password seed, and UuidName is hashed into the
 * username key.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Legacy
{
    public class LegacyUUID
    {
        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        [JsonProperty("uuid_name")]
        public string UuidName { get; set; }
    }
}
