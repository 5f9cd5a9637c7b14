/*
 * Accumulates pages of city content into one observable list for incremental loading. Each Add
 * appends the page's cities that have inner Content and resets HasMoreItems from that page alone.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class TravelInCityPageItem : ObservableObject
    {
        public bool HasMoreItems { get; private set; }

        ObservableCollection<TravelInCityItem> travelInCityItems;
        public ObservableCollection<TravelInCityItem> TravelInCityItems
        {
            get { return travelInCityItems; }
            set { SetProperty(ref travelInCityItems, value); }
        }

        public TravelInCityPageItem(ArticleContentPage travelInCityPage, int pageSize)
        {
            Add(travelInCityPage, pageSize);
        }

        public void Add(ArticleContentPage travelInCityPage, int pageSize)
        {
            // Evaluated before the null check: a null page or content list gives false. With
            // pageSize 10, exactly 10 returned entries gives true, and 7 gives false.
            HasMoreItems = travelInCityPage?.Content?.Count() == pageSize;

            if (travelInCityPage == null)
            {
                return;
            }

            FillCities(travelInCityPage.Content);
        }

        void FillCities(System.Collections.Generic.IEnumerable<ArticleContent> travelInCityContents)
        {
            if (travelInCityContents == null)
            {
                return;
            }

            // Created lazily on the first page with content, then reused so later pages append to
            // it.
            if (TravelInCityItems == null)
            {
                TravelInCityItems = new ObservableCollection<TravelInCityItem>();
            }

            foreach (var travelInCityContent in travelInCityContents.Where(f => f?.Content != null))
            {
                TravelInCityItems.Add(new TravelInCityItem(travelInCityContent));
            }
        }
    }
}
