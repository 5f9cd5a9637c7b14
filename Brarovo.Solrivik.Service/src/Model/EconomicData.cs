/*
 * Groups the documentos and tarjetas arrays of a payload into lists of Document and Card objects.
 */
namespace Brarovo.Solrivik.Service.Model
{
    using Newtonsoft.Json;
	using System.Collections.Generic;

    public class EconomicData
    {
        [JsonProperty("documentos")]
        public List<Document> DocumentList { get; set; }

		[JsonProperty("tarjetas")]
		public List<Card> CardList { get; set; }
	}
}
