/*
 * Wraps a nodes array of BoardingLegalContent items as one page of results.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class BoardingLegalContentPage
	{
		[JsonProperty("nodes")]
		public IEnumerable<BoardingLegalContent> Content { get; set; }
	}
}
