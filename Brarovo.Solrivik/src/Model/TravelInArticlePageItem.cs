/*
 * Accumulates pages of article content into one observable list for incremental loading. Add may
 * be called repeatedly: each call appends the page's usable articles to the existing collection
 * and recomputes HasMoreItems from that page alone.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class TravelInArticlePageItem : ObservableObject
    {
        public bool HasMoreItems { get; private set; }

        ObservableCollection<TravelInArticleItem> travelInArticleItems;
        public ObservableCollection<TravelInArticleItem> TravelInArticleItems
        {
            get { return travelInArticleItems; }
            set { SetProperty(ref travelInArticleItems, value); }
        }

        public TravelInArticlePageItem(ArticleContentPage travelInArticlePage, int pageSize)
        {
            Add(travelInArticlePage, pageSize);
        }

        public void Add(ArticleContentPage travelInArticlePage, int pageSize)
        {
            // Computed before the null check, from the raw page size. A null page gives false.
            // With pageSize 20, a page of 20 gives true, even if some entries are later skipped,
            // and a page of 13 gives false.
            HasMoreItems = travelInArticlePage?.Content?.Count() == pageSize;

            if (travelInArticlePage == null)
            {
                return;
            }

            FillArticle(travelInArticlePage.Content);
        }

        void FillArticle(System.Collections.Generic.IEnumerable<ArticleContent> travelInArticleContents)
        {
            if (travelInArticleContents == null)
            {
                return;
            }

            if (TravelInArticleItems == null)
            {
                TravelInArticleItems = new ObservableCollection<TravelInArticleItem>();
            }

            // Entries without inner Content are skipped, so fewer items may be added than the page
            // returned.
            foreach (var travelInArticleContent in travelInArticleContents.Where(f => f?.Content != null))
            {
                TravelInArticleItems.Add(new TravelInArticleItem(travelInArticleContent));
            }
        }
    }
}
