/*
 * A comment with a language. Unlike the request types, the language is not filled in
 * automatically.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Contact
    {
        [JsonProperty("comment")] public string Comment { get; set; }

        [JsonProperty("language")] public string Language { get; set; }
    }
}
