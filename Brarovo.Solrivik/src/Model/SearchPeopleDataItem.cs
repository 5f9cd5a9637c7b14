/*
 * Holds a paged people search result: the counts from the service and a growing collection of
 * PeopleDataItem. The constructor loads the first page, and AddMorePeopleData appends later pages
 * to the same collection. IsLastPage compares how many items are loaded with the reported total.
 * AddMorePeopleData does not update Total, Delta or CurrentPage, so they keep their first-page
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class SearchPeopleDataItem : ObservableObject
    {
        private int total;
        private int delta;
        private int currentPage;
        private RangeEnabledObservableCollection<PeopleDataItem> peopleDataItems;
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

        public RangeEnabledObservableCollection<PeopleDataItem> PeopleDataItems 
        {
            get => peopleDataItems;
            set => SetProperty(ref peopleDataItems, value);
        }

        /// <summary>
        /// Count is nullable here. With total 10 and 10 loaded it is true. With no collection,
        /// total minus null is null and null &lt;= 0 is false, so IsLastPage is false.
        /// </summary>
        public bool IsLastPage => (total - (peopleDataItems?.Count)) <= 0;

        public SearchPeopleDataItem(SearchPeopleData searchPeopleData)
        {
            // A null response leaves PeopleDataItems null; AddMorePeopleData creates the
            // collection later if needed.
            if (searchPeopleData == null)
                return;

            CurrentPage = searchPeopleData.CurrentPage;
            Delta = searchPeopleData.Delta;
            Total = searchPeopleData.Total;
            PeopleDataItems = new RangeEnabledObservableCollection<PeopleDataItem>();
            // A missing list still yields an empty collection rather than null.
            if (searchPeopleData.PeopleData != null)
            PeopleDataItems.AddRange(searchPeopleData.PeopleData.Select(p => new PeopleDataItem(p)));
        }

        public void AddMorePeopleData(SearchPeopleData searchPeopleData)
        {
            // A null response or a null list adds nothing and leaves the counts unchanged.
            if (searchPeopleData?.PeopleData == null)
                return;

            if(PeopleDataItems == null)
                PeopleDataItems = new RangeEnabledObservableCollection<PeopleDataItem>();
            
            // Each record is wrapped in a new PeopleDataItem and appended after the existing
            // items.
            PeopleDataItems.AddRange(searchPeopleData.PeopleData.Select(p => new PeopleDataItem(p)));
        }
    }
}
