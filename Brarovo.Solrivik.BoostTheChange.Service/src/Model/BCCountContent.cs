/*
 * Reads the JSON "countContents" number into the lowercase count property; a missing key leaves 0.
 */
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCCountContent
    {
        [JsonProperty("countContents")]
        public int count { get; set; }
    }
}
