/*
 * Binds one product tour node with id, structure id, categories and the Content from
 * contentVersionScope, the BoardingLegalContent shape plus categories.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class ProductTourContent
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("structureId")]
		public string StructureId { get; set; }

		[JsonProperty("categories")]
		public List<Category> Categories { get; set; }

		[JsonProperty("contentVersionScope")]
		public ContentGraphQL.Content Content { get; set; }
	}
}
