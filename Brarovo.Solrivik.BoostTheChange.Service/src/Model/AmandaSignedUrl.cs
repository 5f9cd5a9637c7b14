/*
 * Holds asset metadata as a Newtonsoft.Json data object: optimize flag, application, content type
 * and length, original name, service account, visibility and tenant. JsonProperty attributes fix
 * each wire key, so renaming a C# property leaves the serialized names unchanged.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
	public class AmandaSignedUrl
	{
        [JsonProperty("optimize")]
        public bool Optimize { get; set; }
        
		[JsonProperty("application")]
		public string Application { get; set; }
		
		[JsonProperty("contentType")]
		public string ContentType { get; set; }
		
		/// <summary>
		/// Declared as int, so a JSON contentLength above int.MaxValue (about 2 GB) cannot be read
		/// into it.
		/// </summary>
		[JsonProperty("contentLength")]
		public int ContentLength { get; set; }
		
		[JsonProperty("originalAssetName")]
		public string OriginalAssetName { get; set; }
		
		[JsonProperty("serviceAccount")]
		public string ServiceAccount { get; set; }
		
		[JsonProperty("visibility")]
		public string Visibility { get; set; }
		
		[JsonProperty("tenant")]
		public string Tenant { get; set; }
	}
}
