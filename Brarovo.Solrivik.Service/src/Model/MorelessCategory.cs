using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    /// <summary>
    /// Moreless category, with an int id, while MorelessFilter uses long.
    /// </summary>
    public class MorelessCategory
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("categoryTitle")]
        public string CategoryTitle { get; set; }

        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }
    }
}
