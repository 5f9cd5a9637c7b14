/*
 * Binds one legal content node: its id, its structure id, and the Content object read from the
 * contentVersionScope key.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	public class BoardingLegalContent
	{
		[JsonProperty("id")]
		public string ContentId { get; set; }

		[JsonProperty("structureId")]
		public string StructureId { get; set; }

		[JsonProperty("contentVersionScope")]
		public ContentGraphQL.Content Content { get; set; }
	}
}
