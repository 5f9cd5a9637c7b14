/*
 * One cookie entry read from JSON, whose keys here are PascalCase and match the property names.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class SolviTroFirstPartyCookie
	{
		[JsonProperty("Description")]
		public string Description { get; set; }
		[JsonProperty("SdkId")]
		public string SdkId { get; set; }
		[JsonProperty("Name")]
		public string Name { get; set; }
	}
}
