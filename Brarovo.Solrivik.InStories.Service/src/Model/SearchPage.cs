/*
 * JSON model for a page of search hits together with a total count.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class SearchPage
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        /// <summary>
        /// The JSON key results fills the property named Searchs.
        /// </summary>
        [JsonProperty("results")]
        public IList<Search> Searchs { get; set; }
    }
}
