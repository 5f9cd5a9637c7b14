/*
 * Newtonsoft.Json model of a content item with an id, a title and its list of content fields.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model.ContentGraphQL
{
    /// <summary>
    /// Content
    /// </summary>
    public class Content
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Only this list goes through IEnumerableNullableConverter; nested field lists use default
        /// handling.
        /// </summary>
        [JsonProperty("contentFields")]
        [JsonConverter(typeof(IEnumerableNullableConverter<ContentField>))]
        public IEnumerable<ContentField> ContentFields { get; set; }
    }
}
