/*
 * Carries a contact message and the language to send with it.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Contact
    {
        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

    }
}
