/*
 * Holds a paged news search result: the counts from the service and a growing collection of
 * NewsDataItem. The constructor loads the first page, and AddMoreNewsData appends later pages to
 * the same collection. IsLastPage compares how many items are loaded with the reported total.
 * Total, Delta and CurrentPage keep their first-page values, since AddMoreNewsData does not update
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class SearchNewsDataItem : ObservableObject
    {
        private int total;
        private int delta;
        private int currentPage;
        private RangeEnabledObservableCollection<NewsDataItem> newsDataItems;
        public int Total 
        {
            get => total;
            set => SetProperty(ref total, value);
        }

        public int Delta
        {
            get => delta;
            set => SetProperty(ref delta, value);
        }

        public int CurrentPage
        {
            get => currentPage;
            set => SetProperty(ref currentPage, value);
        }

        public RangeEnabledObservableCollection<NewsDataItem> NewsDataItems 
        {
            get => newsDataItems;
            set => SetProperty(ref newsDataItems, value);
        }

        /// <summary>
        /// With total 25 and 20 loaded, 5 remain, so it is false; after 5 more it is true. A null
        /// collection counts as 0, so total 0 gives true.
        /// </summary>
        public bool IsLastPage => (total - (newsDataItems?.Count ?? 0)) <= 0;

        public SearchNewsDataItem(SearchNewsData searchNewsData)
        {
            // A null response leaves NewsDataItems null; AddMoreNewsData creates the collection
            // later if needed.
            if (searchNewsData == null)
                return;

            CurrentPage = searchNewsData.CurrentPage;
            Delta = searchNewsData.Delta;
            Total = searchNewsData.Total;
            NewsDataItems = new RangeEnabledObservableCollection<NewsDataItem>();
            // A missing list still yields an empty collection rather than null.
            if (searchNewsData.NewsData != null)
            NewsDataItems.AddRange(searchNewsData.NewsData.Select(s => new NewsDataItem(s)));
        }

        public void AddMoreNewsData(SearchNewsData searchNewsData)
        {
            // A null response or a null list adds nothing and leaves the counts unchanged.
            if (searchNewsData?.NewsData == null)
                return;

            if(NewsDataItems == null)
                NewsDataItems = new RangeEnabledObservableCollection<NewsDataItem>();
            
            // Each record is wrapped in a new NewsDataItem and appended after the existing items.
            NewsDataItems.AddRange(searchNewsData.NewsData.Select(s => new NewsDataItem(s)));
        }
    }
}
