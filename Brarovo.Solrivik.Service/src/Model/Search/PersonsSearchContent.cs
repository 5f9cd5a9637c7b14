using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.Search
{
    /// <summary>
    /// Wraps the list of person hits in a people search.
    /// </summary>
    public class PersonsSearchContent
    {
        [JsonProperty(PropertyName = "persons")]
        public List<PersonSearchContent> Persons { get; set; }
    }
}
