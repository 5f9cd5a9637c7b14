/*
 * Project summary nested in BCParticipation: its title, plus a status that arrives as an object
 * under "projectStatusId".
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCProject
    {
        [JsonProperty("projectTitle")]
        public string Title { get; set; }

        [JsonProperty("projectStatusId")]
        public ProjectStatus ProjectStatus { get; set; }
    }

    /// <summary>
    /// The status is itself a category, read with the same categoryId and categoryName keys as
    /// BCSubcategory.
    /// </summary>
    public class ProjectStatus
    {
        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }
    }
}
