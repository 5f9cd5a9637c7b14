/*
 * Binds a legal advice's id and type, with typeId nullable so a missing value stays null.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	public class LegalAdviceInfo
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("typeId")]
		public int? Type { get; set; }

		[JsonProperty("typeDescription")]
		public string Description { get; set; }
	}
}
