/*
 * Maps a country entry from JSON: numeric id, name, ISO code and an appearances count; the wire
 * key is "countryIso" while the property is CountryISO.
 */
namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
	public class BCCountry
	{
		[Newtonsoft.Json.JsonProperty("countryId")]
		public int CountryId { get; set; }
		[Newtonsoft.Json.JsonProperty("countryName")]
		public string CountryName { get; set; }
		[Newtonsoft.Json.JsonProperty("countryIso")]
		public string CountryISO { get; set; }
		[Newtonsoft.Json.JsonProperty("appearances")]
		public int Appearances { get; set; }
	}
}
