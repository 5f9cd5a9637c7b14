/*
 * Content field whose "media" array becomes Image or Video objects, chosen by each item's
 * "__typename" through JsonPropertyToTypeConverter.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class ContentFieldMedia : ContentField
    {
        [JsonProperty("media")]
        [JsonConverter(typeof(Comun.Utils.JsonPropertyToTypeConverter), "__typename", new Type[] { typeof(Image), typeof(Video) })]
        public IEnumerable<Media> Medias { get; set; }
    }
}
