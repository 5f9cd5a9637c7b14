/*
 * Base for posted content: a screen name, a description, and a date stamped at construction from
 * GenericUtils.GetTimestampUnix.
 */
using Brarovo.Solrivik.Comun.Utils;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Publication
    {
        [JsonProperty("screenName")]
        public string ScreenName { get; set; }

        /// <summary>
        /// The private setter keeps outside code from assigning the stamp; within this class only
        /// the constructor sets it.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; private set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        public Publication(string screenName, string description)
        {
            ScreenName = screenName;
            Description = description;
            Date = GenericUtils.GetTimestampUnix();
        }
    }
}
