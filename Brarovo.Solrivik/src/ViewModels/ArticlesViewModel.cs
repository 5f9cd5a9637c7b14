/*
 * Loads an article list one page at a time into a bindable collection and opens a detail page when
 * an article is tapped. Init clears the list and resets the paging window to the first page. Each
 * GetArticleListAsync call requests the items between start and end, appends them and moves the
 * window forward by one page size. RefreshData calls Init with cache invalidation and then starts
 * a load for category 0. ItemTappedCommand pushes an ArticleDetailPage bound to a new
 * ArticleDetailViewModel for the tapped item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;

using Xamarin.Forms;
using System.Windows.Input;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// ViewModel de la pagina Articulos
    /// </summary>
    public class ArticlesViewModel : BaseViewModel
    {
        private RangeEnabledObservableCollection<ArticleItem> articlesItem;
        public const string ArticlesPropertyName = "ArticlesItem";

        /// <summary>
        /// start and end bound the next request. With a page size of 10, the requests run 0–10,
        /// then 10–20, then 20–30.
        /// </summary>
        private int start;
        private int end;
        private bool hasUpdate;
        public const string HasUpdatePropertyName = "HasUpdate";
        /// <summary>
        /// This value is passed to the service on every fetch and only Init sets it, so once true
        /// it stays true until Init(false) is called.
        /// </summary>
        private bool invalidateCache;
        private bool isRefreshing;
        public const string IsRefreshingPropertyName = "IsRefreshing";

        public ICommand ItemTappedCommand { get; private set; }
        private IArticleService articleService = DependencyService.Get<IArticleService>();
        private ArticleItem currentArticleItem;

        public RangeEnabledObservableCollection<ArticleItem> ArticlesItem
        {
            get { return articlesItem; }
            set
            {
                SetProperty(ref articlesItem, value, ArticlesPropertyName);
            }
        }
        public string ClassTypeId { get; set; }
        public long CategoryId { get; set; }
        public bool HasUpdate { get { return hasUpdate; } set { SetProperty(ref hasUpdate, value, HasUpdatePropertyName); } }
        public bool IsRefreshing { get { return isRefreshing; } set { SetProperty(ref isRefreshing, value, IsRefreshingPropertyName); } }

        public ArticleItem CurrentArticleItem
        {
            get => currentArticleItem;
            set => SetProperty(ref currentArticleItem, value);
        }

        public ArticlesViewModel() : base()
        {
            ArticlesItem = new RangeEnabledObservableCollection<ArticleItem>();
            Init(false);

            ItemTappedCommand = new Command<ArticleItem>(this.ItemTapped);
        }

        public async Task GetArticleListAsync(string classTypeId, int categoryId)
        {

            var filter = new ArticleFilter()
            {
                ClassTypeId = classTypeId,
                CategoryId = categoryId,
                End = end,
                Start = start,
                TagId = "0"
            };

            // The fetch uses the start and end values from before the shift below, so a second
            // call started before this one finishes requests the same window.
            IList<ArticleSlr> result = await articleService.GetListArticlesAsync(filter, invalidateCache);

            var resultItems = new List<ArticleItem>();

            if (result != null)
            {
                foreach (ArticleSlr art in result)
                {
                    resultItems.Add(new ArticleItem(art));
                }

            }

            ArticlesItem.AddRange(resultItems);

            // A null result makes result?.Count null, so the comparison is false. Only a full
            // page, with a count equal to the page size, leaves hasUpdate true to signal that more
            // items may exist.
            hasUpdate = (result?.Count == GenericUtils.GetPageSize());
            start = end;
            end = end + GenericUtils.GetPageSize();

        }

        /// <summary>
        /// This wrapper does not wait for the load. It uses the ClassTypeId property and logs the
        /// exception only if the task faults, so callers get no error.
        /// </summary>
        public void GetArticleListAsync(int categoryId)
        {
            GetArticleListAsync(this.ClassTypeId, categoryId).ContinueWith(
                t => log.WriteLine(t.Exception),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        public void Init(bool _invalidateCache)
        {
            start = 0;
            end = GenericUtils.GetPageSize();
            ArticlesItem.Clear();
            hasUpdate = false;
            invalidateCache = _invalidateCache;
        }

        public void RefreshData()
        {
            // IsRefreshing returns to false as soon as the load has been started, because
            // GetArticleListAsync(0) returns without waiting for it.
            IsRefreshing = true;
            Init(true);
            GetArticleListAsync(0);
            IsRefreshing = false;
        }

        private void ItemTapped(ArticleItem item)
        {
            CurrentArticleItem = item;

            // The detail view model receives the tapped item both in its constructor and through
            // its ArticleItem property, and it copies this page's Title.
            ArticleDetailPage modal = new ArticleDetailPage
            {
                Icon = new FileImageSource { File = string.Empty },

                BindingContext = new ArticleDetailViewModel(CurrentArticleItem)
                {
                    Title = this.Title,
                    ArticleId = CurrentArticleItem.Id,
                    ArticleItem = CurrentArticleItem
                }
            };

            // The push is not awaited, so ItemTapped returns before navigation completes.
            this.Navigation.PushAsync(modal).ConfigureAwait(false);
        }
    }
}
