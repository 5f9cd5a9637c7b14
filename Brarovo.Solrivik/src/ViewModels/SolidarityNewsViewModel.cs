/*
 * Loads a page of solidarity articles for one class type into a bindable collection and lets the
 * user toggle a like on any article shown. For each article it fetches the like count and the
 * user's vote, one article at a time. Init must run before loading: it sets the start/end window
 * from the configured page size, stores the cache-invalidation flag for the service calls, and
 * empties the collection. The refresh command reruns Init with invalidation on and reloads
 * category 0. The like command reads the article id from the tapped image's ClassId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class SolidarityNewsViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService when the view model is constructed;
        /// every list, like and vote call goes through this instance.
        /// </summary>
        ISolidarityService solidarityService = DependencyService.Get<ISolidarityService>();

        RangeEnabledObservableCollection<SolidarityItem> solidaritiesItem;
        public const string SolidaritiesPropertyName = nameof(SolidaritiesItem);

        bool hasUpdate;
        public const string HasUpdatePropertyName = nameof(HasUpdate);

        bool isRefreshing;
        public const string IsRefreshingPropertyName = nameof(IsRefreshing);

        /// <summary>
        /// start and end form the paging window sent in the filter; only Init assigns them, to 0
        /// and the configured page size.
        /// </summary>
        int start;
        int end;
        /// <summary>
        /// Handed to every list fetch as the service's cache-invalidation flag; it keeps the value
        /// Init gave it until Init runs again.
        /// </summary>
        bool invalidateCache;

        public ICommand LikeTappedCommand { get; private set; }
        public ICommand RefreshDataCommand { get; private set; }

        public SolidarityNewsViewModel() : base(null)
        {
            LikeTappedCommand = new Command<CachedImage>(LikeTapped);
            RefreshDataCommand = new Command(ReloadData);
            SolidaritiesItem = new RangeEnabledObservableCollection<SolidarityItem>();
        }

        public RangeEnabledObservableCollection<SolidarityItem> SolidaritiesItem
        {
            get => solidaritiesItem;
            set => SetProperty(ref solidaritiesItem, value, SolidaritiesPropertyName);
        }

        public bool HasUpdate
        {
            get => hasUpdate;
            set => SetProperty(ref hasUpdate, value, HasUpdatePropertyName);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value, IsRefreshingPropertyName);
        }

        /// <summary>
        /// Set by whoever creates the view model (SolidarityViewModel passes its ClassTypeIdNews)
        /// and sent as the filter's class type.
        /// </summary>
        public int ClassTypeId { get; set; }

        public void Init(bool _invalidateCache)
        {
            start = 0;
            end = GenericUtils.GetPageSize();
            invalidateCache = _invalidateCache;

            this.SolidaritiesItem.Clear();
        }

        public async Task GetSolidarityListAsync(int categoryId)
        {
            SolidarityFilter categoryFilter = new SolidarityFilter()
            {
                ClassTypeId = (long)ClassTypeId,
                CategoryId = categoryId,
                Language = LocalizeService.GetLanguage().ToLower(),
                Country = LocalizeService.GetCountry(),
                GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString(),
                End = (long)end,
                Start = (long)start,
                TagId = 0,
                GetRatingsInfo = true
            };

            var _solidaritiesList = await solidarityService.GetListSolidarityAsync(categoryFilter, invalidateCache);

            if (_solidaritiesList != null)
            {
                IList<SolidarityItem> _solidaritiesItem = new List<SolidarityItem>();

                // Like data is awaited per article in turn, and each item is appended to the bound
                // collection as soon as its like data arrives, so the list fills in one item at a
                // time.
                foreach (Solidarity _solidarity in _solidaritiesList)
                {
                    Like _like = await solidarityService.GetLikesSolidarityAsync(_solidarity.Id);
                    SolidarityItem _solidarityItem = new SolidarityItem(_solidarity);
                    _solidarityItem.Likes = _like.TotalScore;
                    _solidarityItem.HasVoted = _like.HasVoted;
                    _solidarityItem.ImgLike = _like.HasVoted ? "ic_like_on.png" : "ic_like_off.png";
                    _solidaritiesItem.Add(_solidarityItem);
                    this.SolidaritiesItem.Add(_solidarityItem);
                }

            }
        }

        private void LikeTapped(CachedImage image)
        {
            // The image's ClassId carries the article id as text; the returned task is started and
            // not awaited here.
            SendLikeArticleAsync(Convert.ToInt32(image.ClassId)).ConfigureAwait(false);
        }

        public async Task SendLikeArticleAsync(int _articleId)
        {
            SolidarityItem item = this.SolidaritiesItem.FirstOrDefault(a => a.Id == _articleId);

            // The service gets the opposite of the current vote, and local state flips only after
            // the call completes; e.g. HasVoted false with Likes 12 sends true, then shows
            // ic_like_on.png and 13.
            await solidarityService.SendLikeSolidarityAsync(_articleId, !item.HasVoted);

            item.HasVoted = !item.HasVoted;
            item.ImgLike = item.HasVoted ? "ic_like_on.png" : "ic_like_off.png";

            if (item.HasVoted)
            {
                ++item.Likes;
            }
            else
            {
                --item.Likes;
            }
        }

        private void ReloadData()
        {
            IsRefreshing = true;

            // Init(true) empties the list and resets the window first, so the reload replaces the
            // items instead of appending to them.
            this.Init(true);
            GetSolidarityListAsync(0).ConfigureAwait(false);

            IsRefreshing = false;
        }
    }
}
