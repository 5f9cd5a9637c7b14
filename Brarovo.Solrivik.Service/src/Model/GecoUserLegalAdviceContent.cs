/*
 * Wraps the userLegalAdvices array as a sequence of GecoUserLegalAdvice records.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
	public class GecoUserLegalAdviceContent
	{
		[JsonProperty("userLegalAdvices")]

		public IEnumerable<GecoUserLegalAdvice> LegalAdvices { get; set; }
	}
}
