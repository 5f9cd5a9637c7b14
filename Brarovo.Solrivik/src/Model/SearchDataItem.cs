/*
 * Represents one category row of a search result. It holds the row's label, the search text, the
 * category type and the paging counts copied from the service. CreateSearchFilter turns the row
 * into a SearchFilter, so a search can run within just that category.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class SearchDataItem : ObservableObject
    {
        private ResultType resultType;
        private string textSearch;
        private string description;
        private int total;
        private int delta;
        private int currentPage;

        public ResultType ResultType 
        {
            get => resultType;
            set => SetProperty(ref resultType, value);
        }

        public string TextSearch 
        {
            get => textSearch;
            set => SetProperty(ref textSearch, value);
        }

        public string Description 
        {
            get => description;
            set => SetProperty(ref description, value);
        }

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

        public SearchDataItem(SearchData searchData, string textSearch, string description, ResultType type)
        {
            Description = description;
            ResultType = type;
            TextSearch = textSearch;

            // Label, type and text are set before this check, so a category with no data still
            // appears with zero counts.
            if (searchData == null)
                return;

            Total = searchData.Total;
            Delta = searchData.Delta;
            CurrentPage = searchData.CurrentPage;
        }

        public SearchFilter CreateSearchFilter()
        {
            // A null ResultType passes a null type to the filter. textSearch is the backing field
            // of TextSearch, so the value is the same.
            return new SearchFilter(ResultType?.Type, textSearch);
        }
    }
}
