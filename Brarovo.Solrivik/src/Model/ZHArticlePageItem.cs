/*
 * Accumulates pages of article content into one bindable list. The constructor loads the first
 * page, and each later Add appends that page's entries to the same ZHArticleItems collection.
 * HasMoreItems is recomputed on every Add from the latest page alone.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class ZHArticlePageItem : ObservableObject
    {
        public bool HasMoreItems { get; private set; }
        
        private ObservableCollection<ZHArticleItem> zhArticleItems;

        public ObservableCollection<ZHArticleItem> ZHArticleItems
        {
            get => zhArticleItems;
            set => SetProperty(ref zhArticleItems, value);
        }
        
	    public ZHArticlePageItem(ArticleContentPage zhContentPage, int pageSize)
	    {
		    Add(zhContentPage, pageSize);
	    }

	    public void Add(ArticleContentPage zhContentPage, int pageSize)
	    {
			// Only a full page counts as possibly followed by more: with pageSize 10, 10 entries
			// give true, 7 give false, and a null page or null Content gives false.
			HasMoreItems = zhContentPage?.Content?.Count() == pageSize;

		    if (zhContentPage == null) return;
		    
		    FillArticle(zhContentPage.Content);
	    }

	    private void FillArticle(IEnumerable<ArticleContent> zhContent)
	    {
		    if (zhContent == null) return;

		    // Created lazily, so later pages append to it.
		    ZHArticleItems ??= new ObservableCollection<ZHArticleItem>();

		    // Entries with a null wrapper or null Content are skipped, so ZHArticleItems can hold
		    // fewer items than the page reported.
		    foreach (var content in zhContent.Where(f => f?.Content != null))
		    {
				ZHArticleItems.Add(new ZHArticleItem(content));
			}
	    }
    }
}
