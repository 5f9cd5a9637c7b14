/*
 * JSON settings of four strings (storage location, domain identifier, API version and data subject
 * id), each read from its camel-case key.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class SolviTroConfiguration
	{
		[JsonProperty("storageLocation")]
		public string StorageLocation { get; set; }
		[JsonProperty("domainIdentifier")]
		public string DomainIdentifier { get; set; }
		[JsonProperty("apiVersion")]
		public string ApiVersion { get; set; }
		[JsonProperty("dataSubjectId")]
		public string DataSubjectId { get; set; }
	}

}
