/*
 * Defines the base post model, which records the author screen name, a comment, the notified users
 * and a creation timestamp. It also holds two small records: one for a publish id and date, and
 * one for a site with its languages.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public class Publication
    {
        [JsonProperty("screenName")]
        public string ScreenName { get; set; }

        /// <summary>
        /// Only the constructor sets it, from GenericUtils.GetTimestampUnix, so the value reflects
        /// when the object was built rather than when it was sent.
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
            this.Date = GenericUtils.GetTimestampUnix();
            this.NotifiedUsers = notifiedUsers;
        }
    }

    public class Publish
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("publishDate")]
        public string PublishDate { get; set; }
    }

    public class PublishSite
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("defaultLanguage")]
        public string DefaultLanguage { get; set; }

        /// <summary>
        /// The property name is plural but it reads the JSON key "language".
        /// </summary>
        [JsonProperty("language")]
        public IList<string> Languages { get; set; }
    }
}
