/*
 * Has the same shape as Favourite, holding the favourite's id, the target's id and the target
 * itself, but binds the favourited entity as ZDTContent.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ZDTFavourite
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "entityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "entity")]
        public ZDTContent ZDTContent { get; set; }

    }
}
