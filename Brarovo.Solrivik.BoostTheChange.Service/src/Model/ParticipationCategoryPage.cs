/*
 * Result of GetParticipationCategories: the categories found under the "subcategories" key.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class ParticipationCategoryPage
    {
        [JsonProperty("subcategories")]
        public List<ParticipationCategory> Items { get; set; }
    }
}
