/*
 * Wraps the tag list found under the "tag" key.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Tags
    {
        [JsonProperty("tag")]
        public IList<Tag> tags { get; set; }
    }
}
