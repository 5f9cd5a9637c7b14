/*
 * Carries the data for sharing: target email, comment and language.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Shared
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

    }
}
