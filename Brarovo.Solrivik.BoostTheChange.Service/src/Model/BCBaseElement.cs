/*
 * Maps a content item read from JSON: structure and content ids, name, versioned content,
 * categories, tags, author, default and available languages, and publish date. The wire key "id"
 * fills ContentId and "contentVersionScope" fills Content.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCBaseElement
    {
        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        [JsonProperty("id")]
        public string ContentId { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// Content resolves to this namespace's Content class (title plus contentFields), because
		/// name lookup checks the enclosing namespace before the imported ones.
		/// </summary>
		[JsonProperty("contentVersionScope")]
		public Content Content { get; set; }

		[JsonProperty("categories")]
		public IEnumerable<Category> Categories { get; set; }

		[JsonProperty("tags")]
		public IEnumerable<Tag> Tags { get; set; }

		[JsonProperty("author")]
		public GecoUser Author { get; set; }

		[JsonProperty("defaultLanguage")]
		public string DefaultLanguage { get; set; }
        
		[JsonProperty("publishDate")]
		public DateTime? PublishDate { get; set; }
        
		[JsonProperty("languages")]
		public IList<string> Languages { get; set; }
	}
}
