/*
 * Maps a category read from JSON: its activation and grouping flags, icon data and path, maximum
 * expiry as a string, and a multilingual name. The nullable bools stay null when their keys are
 * absent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Category
    {
        [JsonProperty("activated")] public bool? Activated { get; set; }
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("inGroup")] public bool? InGroup { get; set; }
        [JsonProperty("largeIconData")] public string LargeIconData { get; set; }
        [JsonProperty("largeIconPath")] public string LargeIconPath { get; set; }
        [JsonProperty("maxExpiryTime")] public string MaxExpiryTime { get; set; }
        [JsonProperty("name")] public TranslatedText Name { get; set; }

        /// <summary>
        /// Null when Name is null; otherwise the text for the current language, resolved by
        /// TranslatedText.ToString.
        /// </summary>
        public string TranslatedName => Name?.ToString();
    }
}
