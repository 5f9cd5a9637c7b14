/*
 * Wraps article records in ArticleItem view items inside a bindable collection. The constructor
 * skips null articles and treats a null source as empty. Update drops nulls, calls SetSize with
 * the remaining count, then reloads each existing item in place by position instead of swapping
 * item objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
	public class ArticleItemObservableCollection : ObservableCollection<ArticleItem>
	{
        public ArticleItemObservableCollection(IEnumerable<ArticleSlr> articles) : base(articles != null ? articles.Where(a => a != null).Select(a => new ArticleItem(a)) : Enumerable.Empty<ArticleItem>())
		{
            
        }

        public void Update(IList<ArticleSlr> articles)
        {
            // A null or empty list returns here, so the current items are kept and not cleared.
            if (articles.IsNullOrEmpty())
            {
                return;
            }

            articles = articles.Where((ArticleSlr a) => a != null).ToList();

            this.SetSize(articles.Count());

            // Each index up to the filtered count is read through ElementAt, so the collection
            // must hold at least that many items after SetSize.
            for(int i = 0; i < articles.Count(); i++)
            {
                ArticleSlr articleSlr = articles[i];

                this.ElementAt(i).ArticleItemReload(articleSlr);
            }
        }
    }
}
