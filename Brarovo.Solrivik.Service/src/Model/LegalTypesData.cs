/*
 * Reads a nodes array of LegalTypeContent, the same shape as LegalTypesContentPage under another
 * property name.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class LegalTypesData
	{
		[JsonProperty("nodes")]
		public IEnumerable<LegalTypeContent> LegalTypeContent { get; set; }
	}
}
