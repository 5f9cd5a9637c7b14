/*
 * Maps a content node with id, versioned content, categories, tags, author, languages and publish
 * date. It matches BCBaseElement minus structureId and name, so the same JSON node can fill either
 * type; by default Newtonsoft.Json ignores keys a type lacks.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCIdea
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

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
        
		/// <summary>
		/// Nullable, so a null or absent publishDate stays null rather than becoming
		/// DateTime.MinValue.
		/// </summary>
		[JsonProperty("publishDate")]
		public DateTime? PublishDate { get; set; }
        
		[JsonProperty("languages")]
		public IList<string> Languages { get; set; }
	}
}
