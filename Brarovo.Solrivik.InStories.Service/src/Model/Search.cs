/*
 * JSON model of one user search hit: name, screen name, workplace, department, country and image.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;
    
    public class Search
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("screenName")]
        public string ScreenName { get; set; }

        [JsonProperty("workplace")]
        public string Workplace { get; set; }

        [JsonProperty("department")]
        public string Department { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }
    }
}
