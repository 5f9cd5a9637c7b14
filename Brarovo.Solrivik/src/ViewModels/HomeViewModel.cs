/*
 * Holds the home carousel's articles, which InitAsync loads once from the article service using
 * the carousel filter. Pull-to-refresh reloads them while bypassing the cache. The first load
 * creates the collection, and later loads update that same collection in place, so the bound view
 * keeps its instance. Tapping an article navigates to its detail route by id.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The INET home: the carousel of the latest corporate news (the Home configuration's class
    /// and tag); a tapped article opens its detail. The menu is the root page's.
    /// </summary>
    public class HomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once per instance from the Xamarin.Forms DependencyService.
        /// </summary>
        readonly IArticleService articleService = DependencyService.Get<IArticleService>();

        bool isRefreshing;
        ArticleItemObservableCollection carouselArticles;

        public HomeViewModel() : base(null)
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            ArticleTappedCommand = new Command<ArticleItem>(ArticleTappedCommandHandler);
        }

        public ICommand RefreshCommand { get; }

        public ICommand ArticleTappedCommand { get; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public ArticleItemObservableCollection CarouselArticles
        {
            get => carouselArticles;
            set => SetProperty(ref carouselArticles, value);
        }

        /// <summary>
        /// Loads the carousel once; later calls keep what is shown.
        /// </summary>
        public async Task InitAsync()
        {
            if (IsInitialized)
            {
                return;
            }

            // Set before awaiting, so a second call made while the first load is still running
            // returns at once.
            IsInitialized = true;
            // false lets the service answer from its cache; only refresh asks for fresh data.
            await LoadCarouselAsync(false);
        }

        async Task LoadCarouselAsync(bool invalidateCache)
        {
            try
            {
                IsBusy = true;
                var articles = await articleService.GetListArticlesAsync(ArticleFilter.CreateCarouselHomeFilter(), invalidateCache);

                // Created once, then updated in place, so the binding never gets a new object.
                // After a failed reload the previous articles remain.
                if (CarouselArticles == null)
                {
                    CarouselArticles = new ArticleItemObservableCollection(articles);
                }
                else
                {
                    CarouselArticles.Update(articles);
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

        void RefreshCommandHandler()
        {
            // Not awaited; LoadCarouselAsync catches every exception, so nothing escapes from
            // RefreshAsync.
            RefreshAsync().ConfigureAwait(false);
        }

        async Task RefreshAsync()
        {
            IsRefreshing = true;
            await LoadCarouselAsync(true);
            // Always reached, because the load swallows its errors, so the refresh spinner never
            // stays on.
            IsRefreshing = false;
        }

        void ArticleTappedCommandHandler(ArticleItem articleItem)
        {
            if (articleItem == null)
            {
                return;
            }

            // For example, an article with Id 42 goes to ARTICLES_DETAIL_ROUTE followed by "/42".
            NavigationServiceFacade.NavigateAsync(RoutesConstants.ARTICLES_DETAIL_ROUTE + "/" + articleItem.Id).ConfigureAwait(false);
        }
    }
}
