/*
 * Maps one grouped count: facetField becomes Id, count becomes Count, and object becomes the
 * Category it belongs to.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementsGroup
    {
        [JsonProperty("facetField")] public string Id { get; set; }
        [JsonProperty("count")] public int Count { get; set; }
        [JsonProperty("object")] public Category Category { get; set; }
    }
}
