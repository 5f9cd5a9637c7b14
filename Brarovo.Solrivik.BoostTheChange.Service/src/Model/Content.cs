/*
 * Models the versioned content of an item as read from JSON: a title plus a list of fields. Each
 * ContentField is keyed by path and may carry plain values, per-locale raw values, media, selected
 * options or nested child fields; which members are filled depends on what the response returns
 * for that field. Media entries list their stored versions, and Image and Video add pixel width
 * and height.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
	public class Content
    {
        
        [JsonProperty("title")]
		public string Title { get; set; }

		[JsonProperty("contentFields")]
		public IEnumerable<ContentField> ContentFields { get; set; }
	}

	public class ContentField
	{
		[JsonProperty("path")]
		public string Path { get; set; }

		[JsonProperty("value")]
        public IEnumerable<string> Value { get; set; }

        /// <summary>
        /// Each TranslatedField pairs per-locale strings with a default locale; its GetDefaultName
        /// picks the entry for that locale.
        /// </summary>
        [JsonProperty("valueRaw")]
        public IEnumerable<TranslatedField> ValueRaw { get; set; }

        [JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("media")]
		public IEnumerable<Media> Media { get; set; }

		/// <summary>
		/// Nested lists: every element is itself a list of option strings.
		/// </summary>
		[JsonProperty("selectedOptions")]
		public IEnumerable<IEnumerable<string>> SelectedOptions { get; set; }

        /// <summary>
        /// Recursive: the inner elements are ContentField again, so fields can nest to any depth,
        /// each inner list holding one set of child fields.
        /// </summary>
        [JsonProperty("contentFields")]
        public IEnumerable<IEnumerable<ContentField>> ContentFields { get; set; }

    }

	public class Media
	{
		[JsonProperty("id")]
		public string Id { get; set; }

        [JsonProperty("mediaVersions")]
        public IEnumerable<MediaVersion> MediaVersions { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
	}

    public class MediaVersion
    {
        [JsonProperty("diskstore")]
        public string DiskStore { get; set; }

        [JsonProperty("mimetype")]
        public string MimeType { get; set; }

        /// <summary>
        /// A long, so version numbers beyond the int range still deserialize.
        /// </summary>
        [JsonProperty("version")]
        public long Version { get; set; }

        /// <summary>
        /// Nullable, so an absent createDate stays null.
        /// </summary>
        [JsonProperty("createDate")]
        public DateTime? CreateDate { get; set; }
    }

    public class Image : Media
	{
		[JsonProperty("url")]
		public string Url { get; set; }

		[JsonProperty("width")]
		public int Width { get; set; }

		[JsonProperty("height")]
		public int Height { get; set; }
    }

	public class Video : Media
	{
		[JsonProperty("url")]
		public string Url { get; set; }

		[JsonProperty("width")]
		public int Width { get; set; }

		[JsonProperty("height")]
		public int Height { get; set; }
    }

}
