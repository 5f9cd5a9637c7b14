/*
 * Mirrors ContentField for page JSON, with one difference: nested fields come from
 * "pageContentFields" and are themselves PageContentField, so the page shape can recurse with its
 * own key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class PageContentField
    {
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "value")]
        public IEnumerable<string> Value { get; set; }

        [JsonProperty(PropertyName = "map")]
        public IEnumerable<Map> Map { get; set; }

        [JsonProperty(PropertyName = "selectedOptions")]
        public IEnumerable<IEnumerable<string>> SelectedOptions { get; set; }

        [JsonProperty(PropertyName = "media")]
        [JsonConverter(typeof(Comun.Utils.IEnumerableNullableConverter<Media>))]
        public IEnumerable<Media> Media { get; set; }

        [JsonProperty(PropertyName = "css")]
        public string Css { get; set; }

        /// <summary>
        /// Each inner list is one group of nested fields, and each field in it can nest further
        /// groups.
        /// </summary>
        [JsonProperty(PropertyName = "pageContentFields")]
        public IEnumerable<IEnumerable<PageContentField>> ContentFields { set; get; }
    }
}
