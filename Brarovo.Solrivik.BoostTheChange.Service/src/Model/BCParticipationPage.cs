/*
 * Page returned by GetParticipations: the participation list, the overall total used for paging
 * with count and offset, and a status string for the set.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCParticipationPage
    {
        [JsonProperty("participations")]
        public List<BCParticipation> ParticipationItems { get; set; }

        [JsonProperty("totalParticipations")]
        public int TotalParticipations { get; set; }

        [JsonProperty("participationsStatus")]
        public string ParticipationStatus { get; set; }
    }
}
