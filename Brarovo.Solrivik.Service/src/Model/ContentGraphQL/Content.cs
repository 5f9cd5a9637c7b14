/*
 * Binds a content item with its id, its title and a flat list of top-level ContentField entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Content
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Deserialized through IEnumerableNullableConverter instead of the default list handling.
        /// </summary>
        [JsonProperty(PropertyName = "contentFields")]
        [JsonConverter(typeof(Comun.Utils.IEnumerableNullableConverter<ContentField>))]
        public IEnumerable<ContentField> ContentFields { set; get; }
    }
}
