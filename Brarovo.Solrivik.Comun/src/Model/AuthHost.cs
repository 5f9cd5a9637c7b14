/*
 * Holds a host and realm pair that Newtonsoft.Json reads and writes under the JSON keys "host" and
 * "realm".
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    public class AuthHost
    {
        [JsonProperty("host")]
        public string Host { get; set; }

        [JsonProperty("realm")]
        public string Realm { get; set; }

        /// <summary>
        /// Json.NET uses this public parameterless constructor by default when deserializing, then
        /// sets both properties.
        /// </summary>
        public AuthHost()
        {
        }

        public AuthHost(string host, string realm)
        {
            this.Host = host;
            this.Realm = realm;
        }
    }
}
