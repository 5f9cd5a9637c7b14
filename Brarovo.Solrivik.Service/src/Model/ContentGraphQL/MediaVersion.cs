/*
 * Describes one stored version of a media item: its disk store, MIME type, version number and
 * creation time.
 */
using System;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class MediaVersion
    {
        [JsonProperty(PropertyName = "diskstore")]
        public string DiskStore { get; set; }

        [JsonProperty(PropertyName = "mimetype")]
        public string MimeType { get; set; }

        [JsonProperty(PropertyName = "version")]
        public long Version { get; set; }

        /// <summary>
        /// Nullable, so a missing or null createDate stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "createDate")]
        public DateTime? CreateDate { get; set; }
    }
}
