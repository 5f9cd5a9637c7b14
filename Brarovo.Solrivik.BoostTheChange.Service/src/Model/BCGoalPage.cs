/*
 * Wraps one page of results: the JSON "nodes" array becomes the Content list of BCGoal items.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCGoalPage
    {
        [JsonProperty("nodes")]
        public IList<BCGoal> Content { get; set; }
    }
}
