/*
 * Maps a business unit entry from JSON: its id, its name and an int count of appearances.
 */
namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
	public class BCBrand
	{
		[Newtonsoft.Json.JsonProperty("businessUnitId")]
		public string BusinessUnitId { get; set; }
		[Newtonsoft.Json.JsonProperty("businessUnitName")]
		public string BusinessUnitName { get; set; }
		[Newtonsoft.Json.JsonProperty("appearances")]
		public int Appearances { get; set; }
	}
}
