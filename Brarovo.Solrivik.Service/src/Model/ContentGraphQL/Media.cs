/*
 * Describes a media item with its URL, path, pixel size and stored versions.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Media
    {
        /// <summary>
        /// Bound from GraphQL's __typename meta-field, which names the concrete type of this media
        /// object.
        /// </summary>
        [JsonProperty(PropertyName = "__typename")]
        public string Type { set; get; }

        [JsonProperty(PropertyName = "id")]
        public string Id { set; get; }

        [JsonProperty(PropertyName = "url")]
        public string Url { set; get; }

        [JsonProperty(PropertyName = "path")]
        public string Path { set; get; }

        /// <summary>
        /// Width and Height are plain ints, so an absent value reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "width")]
        public int Width { set; get; }

        [JsonProperty(PropertyName = "height")]
        public int Height { set; get; }

        /// <summary>
        /// Deserialized through IEnumerableNullableConverter instead of the default list handling.
        /// </summary>
        [JsonProperty(PropertyName = "mediaVersions")]
        [JsonConverter(typeof(Comun.Utils.IEnumerableNullableConverter<MediaVersion>))]
        public IEnumerable<MediaVersion> MediaVersions { set; get; }
    }
}
