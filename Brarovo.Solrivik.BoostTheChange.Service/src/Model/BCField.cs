/*
 * Maps a JSON object with a description, a title and an image, the image read as a
 * BCObservationImage.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
	public class BCField
	{
		[Newtonsoft.Json.JsonProperty("description")]
		public string Description { get; set; }
		[Newtonsoft.Json.JsonProperty("image")]
		public BCObservationImage Image { get; set; }
		[Newtonsoft.Json.JsonProperty("title")]
		public string Title { get; set; }
	}
}
