/*
 * Binds a page with its id, its title and the fields listed under "pageContentFields", which are
 * read as ContentField entries through IEnumerableNullableConverter.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class PageContent
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "pageContentFields")]
        [JsonConverter(typeof(Comun.Utils.IEnumerableNullableConverter<ContentField>))]
        public IEnumerable<ContentField> ContentFields { set; get; }
    }
}
