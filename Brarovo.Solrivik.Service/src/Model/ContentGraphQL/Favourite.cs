/*
 * Links a favourite's own id to the id of the entity it marks and to that entity, which is bound
 * as ArticleContent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Favourite
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "entityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "entity")]
        public ArticleContent Content { get; set; }
    }
}
