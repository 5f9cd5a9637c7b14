/*
 * Wraps one page of article content into bindable SAArticleItem entries and records whether
 * another page may follow. Each Add call appends to the same collection, so successive pages build
 * up. HasMoreItems is recomputed on every call from the latest page alone.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class SAArticlePageItem : ObservableObject
    {
        public bool HasMoreItems { get; private set; }
        
        private ObservableCollection<SAArticleItem> saArticleItems;

        public ObservableCollection<SAArticleItem> SAArticleItems
        {
            get => saArticleItems;
            set => SetProperty(ref saArticleItems, value);
        }
        
	    public SAArticlePageItem(ArticleContentPage saContentPage, int pageSize)
	    {
		    Add(saContentPage, pageSize);
	    }

	    public void Add(ArticleContentPage saContentPage, int pageSize)
	    {
			// HasMoreItems is true only when the page returned exactly pageSize entries. For
			// example, pageSize 10 with 7 entries gives false. A null page or null content also
			// gives false, because the null count never equals an int.
			HasMoreItems = saContentPage?.Content?.Count() == pageSize;

		    if (saContentPage == null) return;
		    
		    FillArticle(saContentPage.Content);
	    }

	    private void FillArticle(IEnumerable<ArticleContent> saContent)
	    {
		    if (saContent == null) return;

		    // The collection is created on the first non-null content and reused afterwards, so
		    // later pages append to it rather than replace it.
		    SAArticleItems ??= new ObservableCollection<SAArticleItem>();

		    // Null entries, and entries whose inner Content is null, are skipped here even though
		    // they were counted toward HasMoreItems.
		    foreach (var content in saContent.Where(f => f?.Content != null))
		    {
				SAArticleItems.Add(new SAArticleItem(content));
			}
	    }
    }
}
