/*
 * Holds two result counts from a search response, one for stores and one for persons, and each
 * reads 0 when absent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.Search.Inetgeco
{
    public class CountSearchsInetGeco
    {
        [JsonProperty(PropertyName = "countStore")]
        public int CountStore { get; set; }

        [JsonProperty(PropertyName = "countPerson")]
        public int CountPersons { get; set; }
    }
}
