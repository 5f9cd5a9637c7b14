/*
 * Wraps the JSON "nodes" array of one menu page as a list of ArteixoLifeMenu items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ArteixoLifeMenuPage
    {
        [JsonProperty("nodes")]
        public IList<ArteixoLifeMenu> Items { get; set; }
    }
}
