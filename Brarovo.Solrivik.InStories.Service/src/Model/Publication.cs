/*
 * Base model for a new publication that records the screen name, comment, notified users and a
 * creation timestamp.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using System.Collections.Generic;
    using Brarovo.Solrivik.Comun.Utils;
    using Newtonsoft.Json;

    public class Publication
    {
        [JsonProperty("screenName")]
        public string ScreenName { get; set; }

        /// <summary>
        /// Date has a private setter, so it is fixed when the object is built.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; private set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("notifiedUsers")]
        public IEnumerable<GecoUser> NotifiedUsers { get; set; }
    
        public Publication(string screenName, string comment, IEnumerable<GecoUser> notifiedUsers)
        {
            this.ScreenName = screenName;
            this.Comment = comment;
            // The timestamp comes from GenericUtils.GetTimestampUnix when the object is
            // constructed, not when it is sent.
            this.Date = GenericUtils.GetTimestampUnix();
            this.NotifiedUsers = notifiedUsers;
        }
    }
}
