/*
 * Binds a legal type node that holds only the Content from its current key.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	public class LegalTypeContent
	{
		[JsonProperty("current")]
		public ContentGraphQL.Content Content { get; set; }
	}
}
