/*
 * JSON settings with three URL strings, Url, UrlGraphQL and UrlImagenes, each read from its
 * camel-case key.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class InetGeco
	{
		[JsonProperty("url")]
		public string Url { get; set; }
		[JsonProperty("urlGraphQL")]
		public string UrlGraphQL { get; set; }
		[JsonProperty("urlImagenes")]
		public string UrlImagenes { get; set; }
	}
}
