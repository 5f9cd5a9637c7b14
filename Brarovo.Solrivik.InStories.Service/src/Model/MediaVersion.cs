/*
 * One stored version of a media item: storage name, MIME type, numeric version and an optional
 * creation date. The publish queries ask only for mimetype.
 */
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.InStories.Service.Model
{
	public class MediaVersion
	{
        [JsonProperty("diskstore")]
        public string DiskStore { get; set; }

        [JsonProperty("mimetype")]
        public string MimeType { get; set; }

        [JsonProperty("version")]
        public long Version { get; set; }

        [JsonProperty("createDate")]
        public DateTime? CreateDate { get; set; }
    }
}
