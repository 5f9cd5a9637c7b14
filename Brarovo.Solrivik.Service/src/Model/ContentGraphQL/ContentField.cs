/*
 * Models one field of a content item, where the member that gets filled depends on the field kind:
 * text values, map coordinates, selected options, media or nested fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class ContentField
    {
        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "value")]
        public IEnumerable<string> Value { get; set; }

        [JsonProperty(PropertyName = "map")]
        public IEnumerable<Map> Map { get; set; }

        /// <summary>
        /// Holds one list of option strings for each entry.
        /// </summary>
        [JsonProperty(PropertyName = "selectedOptions")]
        public IEnumerable<IEnumerable<string>> SelectedOptions { get; set; }

        [JsonProperty(PropertyName = "media")]
        [JsonConverter(typeof(Comun.Utils.IEnumerableNullableConverter<Media>))]
        public IEnumerable<Media> Media { get; set; }

        [JsonProperty(PropertyName = "css")]
        public string Css { get; set; }

        /// <summary>
        /// Nested fields are grouped as a list of lists, so fields can repeat in groups and recurse
        /// to any depth.
        /// </summary>
        [JsonProperty(PropertyName = "contentFields")]
        public IEnumerable<IEnumerable<ContentField>> ContentFields { get; set; }
    }
}
