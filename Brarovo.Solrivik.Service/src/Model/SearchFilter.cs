/*
 * Builds the request body for a search, paging by page number and page size instead of a start and
 * end range. It does not inherit OrderableFilter, so it sends no sort fields.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SearchFilter
    {
        [JsonProperty("cur")]
        public int CurrentPage { get; set; }

        [JsonProperty("delta")]
        public int Delta { get; set; }

        [JsonProperty("tipoResultadoStr")]
        public string ResultType { get; set; }

        [JsonProperty("texto")]
        public string SearchText { get; set; }

        public SearchFilter(string resultType, string searchText)
        {
            // Pages count from 1, and Delta holds the page size.
            CurrentPage = 1;
            Delta = GenericUtils.GetPageSize();
            ResultType = resultType;
            SearchText = searchText;
        }

        public void IncrementPage()
        {
            // Advances one page number; ResetPaging returns to page 1.
            CurrentPage++;
        }

        public void ResetPaging()
        {
            CurrentPage = 1;
        }
    }
}
