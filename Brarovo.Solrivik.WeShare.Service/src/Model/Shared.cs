/*
 * An email address and a comment with a language. None of these is set by default.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Shared
    {
        [JsonProperty("email")] public string Email { get; set; }

        [JsonProperty("comment")] public string Comment { get; set; }

        [JsonProperty("language")] public string Language { get; set; }
    }
}
