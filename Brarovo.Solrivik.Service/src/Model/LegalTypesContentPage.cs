/*
 * Wraps a nodes array of LegalTypeContent items as one result page.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class LegalTypesContentPage
	{
		[JsonProperty("nodes")]
		public IEnumerable<LegalTypeContent> Content { get; set; }
	}
}
