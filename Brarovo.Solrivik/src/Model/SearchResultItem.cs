/*
 * Groups the result of a general search into three category rows, always in the order People,
 * Stores, News. Each row gets its localized title and the shared search text. When the result is
 * null, only TextSearch is set.
 */
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class SearchResultItem : ObservableObject
    {
        private ObservableCollection<SearchDataItem> searchDataItems;
        private string textSearch;
        public ObservableCollection<SearchDataItem> SearchDataItems 
        {
            get => searchDataItems;
            set => SetProperty(ref searchDataItems, value);
        }

        public string TextSearch
        {
            get => textSearch;
            set => SetProperty(ref textSearch, value);
        }

        public SearchResultItem(SearchResult searchResult, string textSearch)
        {
            TextSearch = textSearch;

            // With no result, SearchDataItems stays null rather than becoming an empty collection.
            if (searchResult == null)
                return;

            // This assigns the backing field directly, bypassing SetProperty. Each row is built
            // even when its category data is null, in which case its counts stay zero.
            searchDataItems = new ObservableCollection<SearchDataItem>
            {
                new SearchDataItem(searchResult.People, textSearch, TextResources.inet_search_people_title, ResultType.People),
                new SearchDataItem(searchResult.Stores, textSearch, TextResources.inet_search_stores_title, ResultType.Stores),
                new SearchDataItem(searchResult.News, textSearch, TextResources.inet_search_news_title, ResultType.News)
            };
        }
    }
}
