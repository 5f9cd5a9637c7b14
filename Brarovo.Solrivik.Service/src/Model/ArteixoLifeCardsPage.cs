/*
 * Wraps the JSON "nodes" array of one page of cards as a list of ArteixoLifeCard.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ArteixoLifeCardsPage
    {
        [JsonProperty("nodes")]
        public IList<ArteixoLifeCard> Cards { get; set; }
    }
}
