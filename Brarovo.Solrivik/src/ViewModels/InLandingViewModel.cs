/*
 * Loads the landing page data for one article and exposes it, with commands, to a bound page. The
 * constructor starts GetInLandingsAsync, which builds a filter from the article id, the current
 * language and country and the configured group id, asks the landing service for the page data and
 * wraps the result in PageData. Any exception is only logged. The pill, shortcut and link commands
 * pass navigation properties to the navigation facade, and the video command opens a modal video
 * page with a tracking url from GetTrackUrl. RefreshCommand reloads through the same method with
 * the cache flag set.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class InLandingViewModel : BaseViewModel, IFriendlyUrl
    {
        private InLandingPageDataItem pageData;
        private bool isResfreshing;
        private string url;
        private long articleId;
        /// <summary>
        /// Passed to the service on every load. It is false until the first refresh and stays true
        /// for every later load.
        /// </summary>
        private bool invalidateCache;

        /// <summary>
        /// Resolved from the global dependency service when the field is initialized, before the
        /// constructor body runs.
        /// </summary>
        private IInLandingService inLandingService = DependencyService.Get<IInLandingService>(DependencyFetchTarget.GlobalInstance);

        public InLandingPageDataItem PageData
        {
            get { return pageData; }
            set { SetProperty(ref pageData, value); }
        }

        public bool IsRefreshing
        {
            get { return isResfreshing; }
            set { SetProperty(ref isResfreshing, value); }
        }

        public string FriendlyUrl
        {
            get { return url; }
            set { SetProperty(ref url, value); }
        }

        public ICommand PillCommand { get; private set; }
        public ICommand ShortcutPillCommand { get; private set; }
        public ICommand VideoCommand { get; private set; }
        public ICommand LinkCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }

        public InLandingViewModel(long articleId) : base(null)
        {
            this.articleId = articleId;
            this.PillCommand = new Command<LandingItem>(PillCommandHandler);
            this.ShortcutPillCommand = new Command<ShortcutItem>(ShortcutPillCommandHandler);
            this.VideoCommand = new Command<InLandingVideoGroupItem>(VideoCommandHandler);
            this.LinkCommand = new Command<InLandingLinkGroupItem>(LinkCommandHandler);
            this.RefreshCommand = new Command(RefreshCommandHandler);

            // The load is started but not awaited, so the constructor returns before PageData is
            // set. The page sees the data when SetProperty raises the change.
            GetInLandingsAsync().ConfigureAwait(false);
        }

        private async Task GetInLandingsAsync()
        {
            try
            {
                InLandingFilter inLandingFilter = new InLandingFilter()
                {
                    ArticleId = articleId,
                    Language = LocalizeService.GetLanguage().ToLower(),
                    Country = LocalizeService.GetCountry(),
                    GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString()
                };
                // With invalidateCache true, the service is asked to bypass its cache for this
                // call.
                Service.Model.InLandingPageData pageData = await inLandingService.GetListLandingAsync(inLandingFilter, invalidateCache);
                PageData = new InLandingPageDataItem(pageData);
            }
            catch (Exception ex)
            {
                // Failures leave PageData at its previous value.
                log.WriteLine(ex);
            }
        }

        private void PillCommandHandler(LandingItem landing)
        {
            // Copies this view model's friendly url onto the tapped item before its navigation
            // properties are built. An item with an empty Link is not navigated.
            if (landing != null && FriendlyUrl != null)
            {
                landing.FriendlyUrl = this.FriendlyUrl;
            }
            if (!string.IsNullOrEmpty(landing?.Link))
            {
                NavigationServiceFacade.NavigateAsync(landing.ToNavigationProperties()).ConfigureAwait(false);
            }
        }

        private void ShortcutPillCommandHandler(ShortcutItem shortcut)
        {
            if (!string.IsNullOrEmpty(shortcut.Link))
            {
                // Looks for the pill whose Id matches the shortcut's LandingId and skips pills
                // that are null or have no Id. If none matches, the tap does nothing.
                LandingItem landingItem = PageData.Pills.FirstOrDefault(ld => ld?.Id != null && ld.Id.IsEqual(shortcut?.LandingId));
                if (landingItem != null)
                {
                    // Navigation is built from the matched pill together with the shortcut.
                    NavigationServiceFacade.NavigateAsync(landingItem.ToNavigationProperties(shortcut)).ConfigureAwait(false);
                }
            }
        }

        private void VideoCommandHandler(InLandingVideoGroupItem videoGroup)
        {
            if (!string.IsNullOrEmpty(videoGroup.Video))
            {
                // The tracking url is computed from the current PageData before the video page is
                // built.
                string track = GetTrackUrl();

                Page page = new VideoPage
                {
                    BindingContext = new VideoViewModel(track)
                    {
                        VideoParameter = videoGroup.Video
                    }
                };
                RootPage.Instance(null).ShowModalAsync(page).ConfigureAwait(false);
            }
        }

        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                // For example, with no friendly url, an Id of "42" and a title of "Offers", the
                // default url is "/inlanding/42".
                string defaultTrackUrl = $"/inlanding/{PageData?.Id}";
                List<string> routes = new List<string> { "/inlanding" };
                string trackUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(defaultTrackUrl, routes, PageData?.LandingData?.TitleRequired);
                // If the facade returns the default url unchanged, the Id is replaced by the
                // title, so "/inlanding/42" becomes "/inlanding/Offers".
                if (trackUrl.Equals(defaultTrackUrl))
                {
                    trackUrl = trackUrl.Replace(PageData?.Id, PageData?.LandingData?.TitleRequired);
                }
                return trackUrl;
            }
            else
            {
                // For example, a FriendlyUrl of "/home" and a title of "Offers" give
                // "/home/Offers".
                return $"{FriendlyUrl}/{PageData?.LandingData?.TitleRequired}";
            }
        }

        private void LinkCommandHandler(InLandingLinkGroupItem linkGroup)
        {
            // A link group with an empty Route is ignored.
            if (!string.IsNullOrEmpty(linkGroup.Route))
            {
                NavigationServiceFacade.NavigateAsync(linkGroup.ToNavigationProperties()).ConfigureAwait(false);
            }
        }

        private void RefreshCommandHandler()
        {
            IsRefreshing = true;
            // This flag is set before the reload starts, so this fetch and all later fetches ask
            // the service to bypass its cache.
            invalidateCache = true;
            GetInLandingsAsync().ConfigureAwait(false);
            IsRefreshing = false;
        }
    }
}
