/*
 * Builds one bindable list of search results from one or more pages of search content, wrapping
 * each element in a type chosen by its StructureId. The constructor creates the collection and
 * then fills it, and Add appends later pages through the same FillArticle path.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCSearchPageItem : ObservableObject
    {
        private ObservableCollection<ObservableObject> searchResults;
        public ObservableCollection<ObservableObject> SearchResults
        {
            get { return searchResults; }
            set
            {
                SetProperty(ref searchResults, value);
            }
        }

        public BCSearchPageItem (BCSearchContentPageItem searchContent = null)
        {
            searchResults = new ObservableCollection<ObservableObject>();
            FillArticle(searchContent);
        }

        private void FillArticle (BCSearchContentPageItem searchContent)
        {
            if (searchContent == null)
                return;

            // Null elements and elements with null Content are skipped, and a null Content list
            // becomes an empty sequence so the loop simply does nothing.
            foreach (var item in searchContent.Content?.Where(x=>x?.Content!=null) ?? Enumerable.Empty<BCBaseElement>())
            {
                // Both ids are read from the BoostTheChange configuration for every element, and
                // any element matching neither becomes a BCProjectItem.
                if (item.StructureId == ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString())
                {
                    SearchResults.Add(new ObservationItem(item));
                }
               else if (item.StructureId == ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString())
                {
                    SearchResults.Add(new ObservationSummaryItem(item));
                }
                else
                {
                    SearchResults.Add(new BCProjectItem(item));
                }
            }
        }

        public void Add (BCSearchContentPageItem searchContent)
        {
            FillArticle(searchContent);
        }

    }
}
