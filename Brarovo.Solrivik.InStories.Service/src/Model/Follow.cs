/*
 * JSON model of a follow relation between an origin user and a destination user. It carries each
 * user's id alongside an optional embedded GecoUser.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using System;
    using Newtonsoft.Json;

    public class Follow
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("userOriginId")]
        public string UserOriginId { get; set; }

        [JsonProperty("userOrigin")]
        public GecoUser UserOrigin { get; set; }

        [JsonProperty("userDestinationId")]
        public string UserDestinationId { get; set; }

        [JsonProperty("userDestination")]
        public GecoUser UserDestination { get; set; }
        
        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Validated and MutualFollow are plain bools, so if the JSON omits them they read as
        /// false.
        /// </summary>
        [JsonProperty("validated")]
        public bool Validated { get; set; }

        [JsonProperty("mutualFollow")]
        public bool MutualFollow { get; set; }        
    }
}
