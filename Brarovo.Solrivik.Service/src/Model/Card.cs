/*
 * Binds one card entry read from JSON, with every field kept as a string; the card type comes from
 * the typeEcard key.
 */
namespace Brarovo.Solrivik.Service.Model
{
	using Newtonsoft.Json;
	public class Card
	{
		[JsonProperty("pan")]
		public string Pan { get; set; }

		[JsonProperty("cvv")]
		public string CVV { get; set; }

		[JsonProperty("typeEcard")]
		public string TypeCard { get; set; }

		[JsonProperty("barCode")]
		public string BarCode { get; set; }

		[JsonProperty("digitControI")]
		public string DigitControl { get; set; }

        [JsonProperty("cardName")]
        public string CardName { get; set; }
    }
}
