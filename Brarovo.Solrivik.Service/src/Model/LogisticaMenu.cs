/*
 * Binds one menu node with an id, its Category list and the Content read from the
 * contentVersionScope key.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class LogisticaMenu
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("categories")]
		public IEnumerable<Category> Categories { get; set; }

		[JsonProperty("contentVersionScope")]
		public ContentGraphQL.Content Content { get; set; }
	}
}
