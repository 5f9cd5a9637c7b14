/*
 * JSON response whose fields are all kept as strings except Configuration, which
 * StringToTypeConverter turns into a ConfigurationApp. The "comentarios" key feeds Comments.
 */
using Newtonsoft.Json;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.Model
{
	public class ConfigurationResponse
	{
		[JsonProperty("date")]
		public string Date { set; get; }
		[JsonProperty("titleRequired")]
		public string TitleRequired { set; get; }
		/// <summary>
		/// Because of the converter attribute, default deserialization is not used for this member.
		/// </summary>
		[JsonProperty("configuration")]
		[JsonConverter(typeof(StringToTypeConverter))]
		public ConfigurationApp Configuration { set; get; }
		[JsonProperty("subtitle")]
		public string Subtitle { set; get; }
		[JsonProperty("id")]
		public string Id { set; get; }
		[JsonProperty("title")]
		public string Title { set; get; }
		[JsonProperty("comentarios")]
		public string Comments { set; get; }
		[JsonProperty("resourcePrimKey")]
		public string ResourcePrimKey { set; get; }
	}
}
