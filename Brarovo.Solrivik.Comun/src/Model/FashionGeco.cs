/*
 * JSON settings that hold a site id and a set of structure ids, all kept as strings. Each property
 * maps to the camel-case key in its attribute, and a key absent from the JSON leaves its property
 * null.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class FashionGeco
	{
		[JsonProperty("siteId")]
		public string SiteId { get; set; }
		[JsonProperty("headerStructureId")]
		public string HeaderStructureId { get; set; }
		[JsonProperty("newsStructureId")]
		public string NewsStructureId { get; set; }	
		[JsonProperty("hashtagStructureId")]
		public string HashtagStructureId { get; set; }
		[JsonProperty("iconStructureId")]
		public string IconStructureId { get; set; }	
		[JsonProperty("didYouKnowStructureId")]
		public string DidYouKnowStructureId { get; set; }
		[JsonProperty("tbtStructureId")]
		public string TBTStructureId { get; set; }
		[JsonProperty("dataStructureId")]
		public string DataStructureId { get; set; }
		[JsonProperty("inspirationStructureId")]
		public string InspirationStructureId { get; set; }
	}
}
