/*
 * Binds one settings menu entry with an id, a route, an HTML title, and a title read from the name
 * key.
 */
using Newtonsoft.Json;
namespace Brarovo.Solrivik.Service.Model

{
	public class SettingMenuElement
	{
		[JsonProperty("name")]
		public string Title { get; set; }

		[JsonProperty("htmlTitle")]
		public string HtmlTitle { get; set; }

		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("route")]
		public string Route { get; set; }
	}
}
