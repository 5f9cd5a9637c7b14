/*
 * A participation category with just its id and name, listed in ParticipationCategoryPage.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class ParticipationCategory
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
