/*
 * Keeps a growing list of public articles, fetched in pages of PAGE_SIZE with the current count as
 * offset, and opens a detail page for a tapped article. The constructor fetches the first page and
 * LoadMoreCommand the next ones; both go through LoadMoreAsync, where IsBusy and canLoadMore stop
 * overlapping or useless requests.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The public news (route /public/news): the public articles, a page at a time as the list
    /// scrolls to its end; an article opens its detail.
    /// </summary>
    public class PublicNewsViewModel : BaseViewModel
    {
        /// <summary>
        /// Also marks the end of the list: a page shorter than this stops further loading.
        /// </summary>
        const int PAGE_SIZE = 10;

        readonly IPublicNewsService publicNewsService = DependencyService.Get<IPublicNewsService>();

        ObservableCollection<PublicArticle> articles = new ObservableCollection<PublicArticle>();
        bool canLoadMore = true;

        public PublicNewsViewModel() : base(null)
        {
            Title = TextResources.inet_publicLanding_news;
            LoadMoreCommand = new Command(() => LoadMoreAsync().ConfigureAwait(false));
            ArticleTappedCommand = new Command<PublicArticle>(article => OpenArticleAsync(article).ConfigureAwait(false));
            LoadMoreAsync().ConfigureAwait(false);
        }

        public ICommand LoadMoreCommand { get; }

        public ICommand ArticleTappedCommand { get; }

        public ObservableCollection<PublicArticle> Articles
        {
            get => articles;
            set => SetProperty(ref articles, value);
        }

        async Task LoadMoreAsync()
        {
            if (IsBusy || !canLoadMore)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // The offset is the number already loaded: after two full pages Articles.Count is
                // 20, so the third request asks for 10 starting at 20.
                var page = await publicNewsService.GetListPublicArticleAsync(PAGE_SIZE, Articles.Count);
                // A short, empty or null page ends paging, e.g. 7 articles set it false. An
                // exception skips this line, so canLoadMore stays true and the next scroll tries
                // again.
                canLoadMore = page?.Count == PAGE_SIZE;
                foreach (var article in page ?? Enumerable.Empty<PublicArticle>())
                {
                    Articles.Add(article);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task OpenArticleAsync(PublicArticle article)
        {
            // Articles without an id are not opened.
            if (article?.ArticleId == null)
            {
                return;
            }

            // Each tap builds a new detail view model, which starts its own load.
            await PushAsync(new PublicNewsDetailPage { BindingContext = new PublicNewsDetailViewModel(article.ArticleId) });
        }
    }
}
