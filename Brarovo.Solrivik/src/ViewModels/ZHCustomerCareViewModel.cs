/*
 * Drives a customer care screen by loading a header, the list of customer care subcategories and
 * the article for the selected subcategory, then recording an analytics page view. Every public
 * constructor starts InitializeAsync without awaiting it, and results reach the view through
 * property change notifications. InitializeAsync runs its steps in sequence because the article
 * request uses the category id settled while loading sections. Choosing another subcategory stores
 * its id and reruns initialization, a refresh reruns it with cache invalidation, and tapping media
 * opens a modal video page.
 */
namespace Brarovo.Solrivik.ViewModels
{
	using System;
	using Comun.ViewModels;
	using System.Collections.ObjectModel;
	using Service;
	using System.Windows.Input;
	using System.Threading.Tasks;
	using Model;
	using Services;
    using System.Collections.Generic;
    using System.Linq;
    using Service.Model;
    using Service.Request;
    using Brarovo.Solrivik.Pages;
    using Xamarin.Forms;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Comun.Services;

    public class ZHCustomerCareViewModel : BaseViewModel, IFriendlyUrl
    {
        private readonly IZHService zhService = DependencyService.Get<IZHService>();
        private readonly IZHNavigationService zhNavigationService;

        /// <summary>
        /// False until RefreshAsync sets it, after which it stays true; it is passed to the header
        /// and article requests, while the subcategories request always passes false.
        /// </summary>
        private bool invalidateCache;
        /// <summary>
        /// Holds the currently selected subcategory id: seeded by a constructor, replaced by the
        /// section actually selected while loading sections, and changed by
        /// CustomerCareSectionChangedCommandHandler.
        /// </summary>
        private string initialCustomerCareCategorySectionId;
        private bool isRefreshing;
        private ZHHeaderItem zhHeaderItem;
        private ObservableCollection<ZHSubcategoriesSectionItem> zhCustomerCareSectionItems;
        private ZHCustomerCareArticleItem zhCustomerCareArticleItem;

        public string FriendlyUrl { get; set; }

        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set { this.SetProperty(ref this.isRefreshing, value); }
        }

        public ZHHeaderItem ZHHeaderItem
        {
            get { return this.zhHeaderItem; }
            set { this.SetProperty(ref this.zhHeaderItem, value); }
        }

        public ObservableCollection<ZHSubcategoriesSectionItem> ZHCustomerCareSectionItems
        {
            get { return this.zhCustomerCareSectionItems; }
            set { this.SetProperty(ref this.zhCustomerCareSectionItems, value); }
        }

        public ZHCustomerCareArticleItem ZHCustomerCareArticleItem
        {
            get { return this.zhCustomerCareArticleItem; }
            set { this.SetProperty(ref this.zhCustomerCareArticleItem, value); }
        }

        public ICommand RefreshCommand { get; }

        public ICommand SectionChangedCommand { get; }

        public ICommand CustomerCareSectionChangedCommand { get; }

        public ICommand MediaTappedCommand { get; }

        /// <summary>
        /// Shared setup for the public constructors: builds the four commands and fetches a new
        /// navigation service instance, which the two-argument constructor then overwrites with its
        /// own.
        /// </summary>
        private ZHCustomerCareViewModel(bool a) : base(null)
        {
            this.RefreshCommand = new Command(this.RefreshCommandHandler);
            this.SectionChangedCommand = new Command(this.SectionChangedCommandHandler);
            this.CustomerCareSectionChangedCommand = new Command<ZHSubcategoriesSectionItem>(this.CustomerCareSectionChangedCommandHandler);
            this.MediaTappedCommand = new Command(this.MediaTappedCommandHandler);

            this.zhNavigationService = DependencyService.Get<IZHNavigationService>(DependencyFetchTarget.NewInstance);
        }

        public ZHCustomerCareViewModel() : this(false)
        {
            // The constructor returns before loading finishes; each loader catches and logs its
            // own exceptions.
            InitializeAsync().ConfigureAwait(false);
        }

        public ZHCustomerCareViewModel(string categorySectionId) : this(false)
        {
            this.initialCustomerCareCategorySectionId = categorySectionId;
            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A supplied header makes InitializeAsync skip fetching one.
        /// </summary>
        public ZHCustomerCareViewModel(ZHHeaderItem zhHeaderItem, IZHNavigationService zhNavigationService) : this(false)
        {
            this.ZHHeaderItem = zhHeaderItem;
            this.zhNavigationService = zhNavigationService;
            InitializeAsync().ConfigureAwait(false);
        }

        public async Task InitializeAsync()
        {
            // Once a header exists it is never fetched again, so a refresh or section change keeps
            // the current header.
            if (this.zhHeaderItem == null)
            {
                await this.LoadZHHeaderAsync();
            }

            await this.LoadZHCustomerCareSectionsAsync();

            // With a single task this behaves the same as awaiting the article load directly.
            await Task.WhenAll(this.LoadZHCustomerCareArticleAsync());

            TrackPage();
        }

        private async Task LoadZHHeaderAsync()
        {
            try
            {
                var zhHeaderResult = await this.zhService.GetHeaderAsync(new ZHHeaderRequest(), this.invalidateCache);

                if (zhHeaderResult != null)
                {
                    this.ZHHeaderItem = new ZHHeaderItem(zhHeaderResult);
                    // Highlights the customer care entry in the freshly built header.
                    this.ZHHeaderItem.MarkSectionAsSelected(ZHSectionType.CustomerCare);
                }
            }
            catch (System.Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task LoadZHCustomerCareSectionsAsync()
        {
            try
            {
                var ZHcustomerCareSectionId = (string)ConfigurationFacade.Configuration.ZH["customerCareSectionId"];

                var zhCustomerCareSubcategoriesResult = await this.zhService.GetSubcategoriesAsync(new ZHSubcategoriesRequest(ZHcustomerCareSectionId), false);
                // When the result or its SubCategories is null, Select yields null and the
                // ObservableCollection constructor throws ArgumentNullException; the catch logs
                // it, leaving the previous items and stored id in place.
                this.ZHCustomerCareSectionItems = new ObservableCollection<ZHSubcategoriesSectionItem>(zhCustomerCareSubcategoriesResult?.SubCategories?.Select(c => new ZHSubcategoriesSectionItem(c)));

                if (this.ZHCustomerCareSectionItems.IsNotNullOrEmpty())
                {
                    // Example: stored id "B" with items A, B, C selects B; a stored id of "X" or
                    // null matches nothing, so A is selected and becomes the stored id used by the
                    // article request.
                    var firstItem = this.ZHCustomerCareSectionItems.FirstOrDefault(s => s.CategoryId == this.initialCustomerCareCategorySectionId) ?? this.ZHCustomerCareSectionItems.First();
                    firstItem.IsSelected = true;
                    this.initialCustomerCareCategorySectionId = firstItem.CategoryId;
                }
            }
            catch (System.Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private async Task LoadZHCustomerCareArticleAsync()
        {
            try
            {
                // Depends on LoadZHCustomerCareSectionsAsync having run first, since it reads the
                // id that step settles.
                var zhCustomerCareArticlePageResult = await zhService.GetCustomerCareArticleAsync(new ZHCustomerCareRequest(this.initialCustomerCareCategorySectionId), invalidateCache);

                if (zhCustomerCareArticlePageResult != null)
                {
                    // Only the first content entry is shown; a null or empty Content passes null
                    // to the item constructor.
                    this.ZHCustomerCareArticleItem = new ZHCustomerCareArticleItem(zhCustomerCareArticlePageResult.Content?.FirstOrDefault());
                }
            }
            catch (System.Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Sets invalidateCache before reloading so the header and article requests bypass cached
        /// data; the finally clears IsRefreshing even if InitializeAsync throws, for example from
        /// TrackPage, which is outside any catch.
        /// </summary>
        private async Task RefreshAsync()
        {
            this.invalidateCache = true;
            this.IsRefreshing = true;

            try
            {
                await this.InitializeAsync();
            }
            finally
            {
                this.IsRefreshing = false;
            }
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                // Hands the current header, title and FriendlyUrl to the navigation service, which
                // decides where to go.
                await this.zhNavigationService.NavigateAsync(this.Navigation, this.ZHHeaderItem, this.Title, FriendlyUrl);
            }
            catch (System.Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds the analytics path. Without FriendlyUrl it starts from
        /// "/zhtaqc/customercare/{article id}", lets the facade map it against the default
        /// destination and title, swaps the id for the title when the facade returned the path
        /// unchanged, and ensures "customercare" appears. Example: id "42", title "Returns",
        /// unchanged mapping gives "/zhtaqc/customercare/Returns".
        /// </summary>
        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(this.FriendlyUrl))
            {
                var currentFriendlyUrl = $"/zhtaqc/customercare/{ZHCustomerCareArticleItem?.IdZHCustomerCareArticle}";



                var listDefaultUrlDestination = new List<string> { "/zhtaqc/customercare" };

                var defaultUrlAndName =
                    FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(currentFriendlyUrl,
                    listDefaultUrlDestination,
                    ZHCustomerCareArticleItem?.TitleContent);

                if (defaultUrlAndName.Equals(currentFriendlyUrl) && !string.IsNullOrEmpty(ZHCustomerCareArticleItem?.IdZHCustomerCareArticle))
                {
                    defaultUrlAndName = defaultUrlAndName.Replace(ZHCustomerCareArticleItem?.IdZHCustomerCareArticle, ZHCustomerCareArticleItem?.TitleContent);
                }

                if (!defaultUrlAndName.Contains("customercare"))
                {
                    defaultUrlAndName = defaultUrlAndName.Replace(ZHCustomerCareArticleItem?.TitleContent, $"customercare/{ZHCustomerCareArticleItem?.TitleContent}");
                }

                return defaultUrlAndName;
            }
            else
            {
                // Mutates FriendlyUrl, so later calls see "customercare" and do not append it
                // twice; example "/help" becomes "/help/customercare" and the result is
                // "/help/customercare/Returns".
                if (!this.FriendlyUrl.Contains("customercare"))
                {
                    this.FriendlyUrl = $"{this.FriendlyUrl}/customercare";
                }

                return $"{this.FriendlyUrl}/{ZHCustomerCareArticleItem?.TitleContent}";
            }
        }
        /// <summary>
        /// Sends one page view using the path from GetTrackUrl and the article title; called at the
        /// end of every initialization, so each refresh or section change records another view.
        /// </summary>
        public void TrackPage()
        {
            var pageTrack = new PageTrack(GetTrackUrl(), this.ZHCustomerCareArticleItem?.TitleContent);

            GoogleAnalyticsService.SetAnalyticsPageView(pageTrack);
        }

        /// <summary>
        /// Opens the article video modally, naming the video view model with the same path used for
        /// page tracking; a missing article or video surfaces as an exception that is logged.
        /// </summary>
        private async Task OpenVideoAsync()
        {
            try
            {
                var trackname = GetTrackUrl();
                var videoPage = new VideoPage()
                {
                    BindingContext = new VideoViewModel(trackname)
                    {
                        VideoParameter = this.ZHCustomerCareArticleItem.Video.Url,
                    },
                };
                await RootPage.Instance(null).ShowModalAsync(videoPage);
            }
            catch (System.Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }


        /// <summary>
        /// Each command handler starts its async work and returns without awaiting it.
        /// </summary>
        private void RefreshCommandHandler()
        {
            this.RefreshAsync().ConfigureAwait(false);
        }

        private void SectionChangedCommandHandler()
        {
            this.NavigateToSectionAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Reloads only when no id is stored or the tapped subcategory differs, so tapping the
        /// current one does nothing; the reload rebuilds the section list and marks the new choice
        /// selected.
        /// </summary>
        private void CustomerCareSectionChangedCommandHandler(ZHSubcategoriesSectionItem newSectionItemSelected)
        {
            if (string.IsNullOrEmpty(this.initialCustomerCareCategorySectionId) || !this.initialCustomerCareCategorySectionId.Equals(newSectionItemSelected.CategoryId))
            {
                this.initialCustomerCareCategorySectionId = newSectionItemSelected.CategoryId;
                this.InitializeAsync().ConfigureAwait(false);
            }
        }

        private void MediaTappedCommandHandler()
        {
            this.OpenVideoAsync().ConfigureAwait(false);
        }
    }
}
