/*
 * Base for query filters that carries two sort columns and their directions. By default, results
 * sort by "priority" descending and then "publishDate" descending. Subclass constructors run after
 * this one, so any values they assign replace these defaults.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class OrderableFilter
    {
        [JsonProperty("orderByCol1")]
        public string OrderByCol1 { get; set; }

        [JsonProperty("orderByCol2")]
        public string OrderByCol2 { get; set; }

        [JsonProperty("orderByType1")]
        public string OrderByType1 { get; set; }

        [JsonProperty("orderByType2")]
        public string OrderByType2 { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>  
        public OrderableFilter()
        {
            OrderByCol1 = "priority";
            OrderByCol2 = "publishDate";
            OrderByType1 = "desc";
            OrderByType2 = "desc";
        }
    }
}
