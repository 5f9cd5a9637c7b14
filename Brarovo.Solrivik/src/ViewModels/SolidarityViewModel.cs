/*
 * Drives a solidarity landing page made of a header text fetched by article id, a short list of
 * recent articles with their like data, a detail area showing one article, and a paged list of
 * banners. Init resets banner paging, clears the collections and blanks the detail fields.
 * GetInitialText, GetSolidarityListAsync (via LoadView) and GetBannerListAsync then each fill
 * their own part, using the cache flag Init stored. Loading articles copies the first one into the
 * detail properties, and liking keeps those properties in step when the liked article is the one
 * shown.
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
    public class SolidarityViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService at construction; header, article, like
        /// and banner calls all go through it.
        /// </summary>
        ISolidarityService solidarityService = DependencyService.Get<ISolidarityService>();

        RangeEnabledObservableCollection<SolidarityItem> solidaritiesItem;
        public const string SolidaritiesPropertyName = nameof(SolidaritiesItem);

        SolidarityHead solidarityHead;
        public const string SolidarityHeadPropertyName = nameof(SolidarityHead);

        RangeEnabledObservableCollection<SolidarityBanner> banners;
        public const string BannersPropertyName = nameof(Banners);

        bool hasUpdate;
        public const string HasUpdatePropertyName = nameof(HasUpdate);

        /// <summary>
        /// Banner paging window: Init sets it to 0 and the page size, and each non-null banner
        /// fetch shifts it forward by one page.
        /// </summary>
        int startBanner;
        int endBanner;

        /// <summary>
        /// Passed as the cache-invalidation flag to the header, article and banner fetches; only
        /// Init sets it.
        /// </summary>
        bool invalidateCache;

        bool isRefreshing;
        public const string IsRefreshingPropertyName = nameof(IsRefreshing);

        string solidarityText;
        public const string SolidarityTextPropertyName = nameof(SolidarityText);

        string likeButtonSource;
        public const string LikeButtonSourcePropertyName = nameof(LikeButtonSource);

        string numberLikeText;
        public const string NumberLikeTextPropertyName = nameof(NumberLikeText);

        string date;
        public const string DatePropertyName = nameof(Date);

        /// <summary>
        /// Id of the article currently in the detail area, compared in SendLikeSolidarityAsync to
        /// decide whether the detail like fields are refreshed too.
        /// </summary>
        long solidarityId;
        public const string SolidarityIdPropertyName = nameof(SolidarityId);

        string solidaritySubtitle;
        public const string SolidaritySubtitlePropertyName = nameof(SolidaritySubtitle);

        public ICommand MoreSolidarityClickedCommand { get; private set; }
        public ICommand LikeTappedCommand { get; private set; }
        public ICommand ItemTappedCommand { get; private set; }

        public SolidarityViewModel() : base(null)
        {
            MoreSolidarityClickedCommand = new Command(OnMoreSolidarity);
            LikeTappedCommand = new Command<CachedImage>(LikeTapped);
            ItemTappedCommand = new Command<SolidarityBanner>(ItemTapped);

            SolidaritiesItem = new RangeEnabledObservableCollection<SolidarityItem>();
            SolidarityHead = new SolidarityHead();
            Banners = new RangeEnabledObservableCollection<SolidarityBanner>();
        }

        public RangeEnabledObservableCollection<SolidarityItem> SolidaritiesItem
        {
            get => solidaritiesItem;
            set => SetProperty(ref solidaritiesItem, value, SolidaritiesPropertyName);
        }

        public SolidarityHead SolidarityHead
        {
            get => solidarityHead;
            set => SetProperty(ref solidarityHead, value, SolidarityHeadPropertyName);
        }

        public RangeEnabledObservableCollection<SolidarityBanner> Banners
        {
            get => banners;
            set => SetProperty(ref banners, value, BannersPropertyName);
        }

        public bool HasUpdate
        {
            get => hasUpdate;
            set => SetProperty(ref hasUpdate, value, HasUpdatePropertyName);
        }

        /// <summary>
        /// Article id whose header text GetInitialText requests.
        /// </summary>
        public int InitialTextId { get; set; }
        /// <summary>
        /// Class type for the article list, also handed to the news page the more command opens.
        /// </summary>
        public int ClassTypeIdNews { get; set; }
        /// <summary>
        /// Class type sent in the banner filter.
        /// </summary>
        public int ClassTypeIdBanners { get; set; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value, IsRefreshingPropertyName);
        }
        public string SolidarityText
        {
            get => solidarityText;
            set => SetProperty(ref solidarityText, value, SolidarityTextPropertyName);
        }
        public string LikeButtonSource
        {
            get => likeButtonSource;
            set => SetProperty(ref likeButtonSource, value, LikeButtonSourcePropertyName);
        }
        public string NumberLikeText
        {
            get => numberLikeText;
            set => SetProperty(ref numberLikeText, value, NumberLikeTextPropertyName);
        }
        public string Date
        {
            get => date;
            set => SetProperty(ref date, value, DatePropertyName);
        }
        public long SolidarityId
        {
            get => solidarityId;
            set => SetProperty(ref solidarityId, value, SolidarityIdPropertyName);
        }
        public string SolidaritySubtitle
        {
            get => solidaritySubtitle;
            set => SetProperty(ref solidaritySubtitle, value, SolidaritySubtitlePropertyName);
        }

        /// <summary>
        /// Must run before the loaders, since it sets the cache flag and banner window they read.
        /// Replacing SolidarityHead with a fresh instance and blanking the text fields leaves the
        /// detail area empty until new data arrives.
        /// </summary>
        public void Init(bool _invalidateCache)
        {
            startBanner = 0;
            endBanner = GenericUtils.GetPageSize();
            invalidateCache = _invalidateCache;

            this.SolidaritiesItem.Clear();
            SolidarityHead = new SolidarityHead();
            this.Banners.Clear();
            NumberLikeText = "";
            Date = "";
            SolidarityText = "";
        }

        private void LikeTapped(CachedImage image)
        {
            // The image's ClassId carries the article id as text; the returned task is started and
            // not awaited here.
            SendLikeSolidarityAsync(Convert.ToInt32(image.ClassId)).ConfigureAwait(false);
        }

        /// <summary>
        /// Same toggle as on the news list. The service receives the inverted vote, then local
        /// state and the count follow by ±1, and so do the detail fields (LikeButtonSource,
        /// NumberLikeText) while that item is the one shown.
        /// </summary>
        public async Task SendLikeSolidarityAsync(int _solidarityId)
        {
            SolidarityItem _solidarityItem = this.SolidaritiesItem.FirstOrDefault(x => x.Id == _solidarityId);

            await solidarityService.SendLikeSolidarityAsync(_solidarityId, !_solidarityItem.HasVoted);

            _solidarityItem.HasVoted = !_solidarityItem.HasVoted;
            _solidarityItem.ImgLike = _solidarityItem.HasVoted ? "ic_like_on.png" : "ic_like_off.png";

            if (_solidarityItem.HasVoted)
            {
                ++_solidarityItem.Likes;
            }
            else
            {
                --_solidarityItem.Likes;
            }

            if (SolidarityId == _solidarityId)
            {
                LikeButtonSource = _solidarityItem.ImgLike;
                NumberLikeText = _solidarityItem.Likes.ToString();
            }
        }

        public async Task GetInitialText()
        {
            SolidarityInitialFilter solidarityInitialFilter = new SolidarityInitialFilter()
            {
                ArticleId = InitialTextId,
                Language = LocalizeService.GetLanguage().ToLower(),
                Country = LocalizeService.GetCountry(),
                GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString()
            };

            // The service result replaces the whole SolidarityHead, so the header binding gets a
            // property change.
            SolidarityHead = await solidarityService.GetInitialTextAsync(solidarityInitialFilter, invalidateCache);
        }

        public async Task GetSolidarityListAsync(int categoryId)
        {
            // Unlike the banners, this filter always asks for the window Start 0 to End 5,
            // whatever the page size.
            SolidarityFilter categoryFilter = new SolidarityFilter()
            {
                ClassTypeId = (long)ClassTypeIdNews,
                CategoryId = categoryId,
                Language = LocalizeService.GetLanguage().ToLower(),
                Country = LocalizeService.GetCountry(),
                GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString(),
                End = (long)5,
                Start = (long)0,
                TagId = 0,
                GetRatingsInfo = true
            };

            var _solidaritiesList = await solidarityService.GetListSolidarityAsync(categoryFilter, invalidateCache);

            if(_solidaritiesList != null)
            {
                IList<SolidarityItem> _solidaritiesItem = new List<SolidarityItem>();

                int _auxIndex = 0;
                // Like data is awaited per article in turn, and each item is appended to the bound
                // collection as soon as it is built.
                foreach (Solidarity _solidarity in _solidaritiesList)
                {
                    Like _like = await solidarityService.GetLikesSolidarityAsync(_solidarity.Id);
                    SolidarityItem _solidarityItem = new SolidarityItem(_solidarity);
                    _solidarityItem.Likes = _like.TotalScore;
                    _solidarityItem.HasVoted = _like.HasVoted;
                    _solidarityItem.ImgLike = _like.HasVoted ? "ic_like_on.png" : "ic_like_off.png";
                    _solidaritiesItem.Add(_solidarityItem);
                    this.SolidaritiesItem.Add(_solidarityItem);

                    // Only on the first item, the detail area is filled from index 0, which after
                    // Init is the item just added, so the first article shows before the remaining
                    // likes are fetched.
                    if(_auxIndex== 0)
                    {
                        LoadArticleData(0);
                    }

                    _auxIndex++;
                }
            }
        }

        public async Task GetBannerListAsync(int categoryId)
        {
            SolidarityBannerFilter categoryFilter = new SolidarityBannerFilter()
            {
                ClassTypeId = (long)ClassTypeIdBanners,
                CategoryId = categoryId,
                Language = LocalizeService.GetLanguage().ToLower(),
                Country = LocalizeService.GetCountry(),
                GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString(),
                End = (long)endBanner,
                Start = (long)startBanner,
                TagId = 0,
                GetRatingsInfo = true
            };

            var _solidarityBanner = await solidarityService.GetBannerAsync(categoryFilter, invalidateCache);

            if (_solidarityBanner != null)
            {
                foreach (SolidarityBanner item in _solidarityBanner)
                {
                    // Each banner's Image path is converted by RouterUtils and written back, so
                    // the view binds the converted value.
                    var uri = RouterUtils.GetUriFromPath(item.Image);
                    item.Image = uri;
                    Banners.Add(item);
                }

                // Advance the window by one page; with a page size of 10 the first call asks for 0
                // to 10 and the next for 10 to 20. HasUpdate is true only when a full page came
                // back (10 of 10), and false for fewer, such as 7.
                startBanner = endBanner;
                endBanner += GenericUtils.GetPageSize();
                HasUpdate = _solidarityBanner.Count() == GenericUtils.GetPageSize();
            }
        }

        public async Task LoadView()
        {
            // Only the article list is loaded here; header text and banners come from their own
            // calls.
            await this.GetSolidarityListAsync(0);
        }

        /// <summary>
        /// Copies one article into the flat detail properties the view binds to; index must be
        /// within the collection, and Likes is shown as text.
        /// </summary>
        public void LoadArticleData(int index)
        {
            SolidarityItem item = this.SolidaritiesItem[index];

            SolidarityId = item.Id;
            SolidarityText = item.Body;
            LikeButtonSource = item.ImgLike;
            SolidaritySubtitle = item.Subtitle;
            NumberLikeText = item.Likes.ToString();
            Date = item.Date;
        }

        private void OnMoreSolidarity()
        {
            // Opens the full list page with a new SolidarityNewsViewModel carrying this page's
            // title and ClassTypeIdNews, so that page lists the same class type. The push is
            // started and not awaited.
            this.Navigation.PushAsync(new Pages.SolidarityNewsPage { Title = this.Title, Icon = new FileImageSource { File = "" }, BindingContext = new ViewModels.SolidarityNewsViewModel() { Title = this.Title, ClassTypeId = this.ClassTypeIdNews } }).ConfigureAwait(false);
        }

        private void ItemTapped(SolidarityBanner item)
        {
            // A banner whose UrlMobile is null, empty or whitespace does nothing when tapped.
            if (!string.IsNullOrWhiteSpace(item.UrlMobile))
            {
                Services.NavigationServiceFacade.NavigateAsync(item.UrlMobile).ConfigureAwait(false);
            }
        }
    }
}
