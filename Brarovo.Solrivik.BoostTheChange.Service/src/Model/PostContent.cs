/*
 * Maps a content item from JSON: id, structure id, publish date, description, image as a plain
 * string, default language, tags and versioned content.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
	public class PostContent
	{
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }
				
		[JsonProperty("description")]
		public string Description { get; set; }
        
		[JsonProperty("image")]
		public string Image { get; set; }

		[JsonProperty("defaultLanguage")]
		public string DefaultLanguage { get; set; }
        
		[JsonProperty("tags")]
		public List<Tag> Tags { get; set; }
        
		/// <summary>
		/// Fully qualified because this namespace declares its own Content, which would otherwise
		/// win name lookup over the ContentGraphQL type.
		/// </summary>
		[JsonProperty("contentVersionScope")]
		public Brarovo.Solrivik.Service.Model.ContentGraphQL.Content Content  { get; set; }
	}
}
