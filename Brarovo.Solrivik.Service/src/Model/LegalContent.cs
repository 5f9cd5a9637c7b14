/*
 * Binds one legal content node: its id and the Content object read from the current key.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	public class LegalContent
	{
		[JsonProperty("id")]
		public string ContentId { get; set; }

		[JsonProperty("current")]
		public ContentGraphQL.Content Content { get; set; }
	}
}
