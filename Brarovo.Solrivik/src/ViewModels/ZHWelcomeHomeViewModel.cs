/*
 * Backs a welcome page that shows a configured web address. The constructor resolves that address
 * and a basic-authentication object, and InitializeAsync loads the section header when none was
 * supplied, then records an analytics page view. The public constructors chain to the setup
 * constructor and start InitializeAsync without awaiting it. RefreshAsync sets invalidateCache and
 * reruns the same initialization, and the section command hands the header to the navigation
 * service. Errors from header loading and navigation are logged, not thrown.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZHWelcomeHomeViewModel : BaseViewModel, IFriendlyUrl
    {
        #region Fields

        private readonly IZHNavigationService zhNavigationService;
        private readonly IZHService zhService = DependencyService.Get<IZHService>(DependencyFetchTarget.GlobalInstance);


        /// <summary>
        /// Stays true after the first refresh, so every later header request passes true.
        /// </summary>
        private bool invalidateCache;
        private bool isResfreshing;
        private ZHHeaderItem zhHeaderItem;
        private Uri uriWelcome;
        private IEnumerable<Cookie> cookies;
        private IBasicAuthentication basicAuthentication;
        #endregion

        #region Properties

        public string FriendlyUrl { get; set; }
        public bool IsRefreshing
        {
            get { return isResfreshing; }
            set { SetProperty(ref isResfreshing, value); }
        }

        public ZHHeaderItem ZHHeaderItem
        {
            get { return zhHeaderItem; }
            set { SetProperty(ref zhHeaderItem, value); }
        }

        public Uri UriWelcome
        {
            get { return uriWelcome; }
            set { SetProperty(ref uriWelcome, value); }
        }

        public IEnumerable<Cookie> Cookies
        {
            get { return cookies; }
            set { SetProperty(ref cookies, value); }
        }

        public IBasicAuthentication BasicAuthentication
        {
            get { return basicAuthentication; }
            set { SetProperty(ref basicAuthentication, value); }
        }

        #endregion

        #region Commands

        public ICommand RefreshCommand { get; private set; }

        public ICommand SectionChangedCommand { get; }


        #endregion

        #region Constructor

        /// <summary>
        /// Runs first for every public constructor. A relative configured URL gets the base URL
        /// prefixed, so "/welcome" becomes the base URL followed by "/welcome", while an external
        /// URL is used unchanged. new Uri throws if the result is not a valid absolute URI, which
        /// stops construction.
        /// </summary>
        public ZHWelcomeHomeViewModel(bool a) : base(null)
        {
            var urlWelcome = Comun.Services.ConfigurationFacade.Configuration.ZH["urlWelcomeHome"].ToString();
            urlWelcome = !RouterUtils.IsExternalURL(urlWelcome) ? RouterUtils.GetBaseUrl() + urlWelcome : urlWelcome;
            this.UriWelcome = new Uri(urlWelcome);
            this.RefreshCommand = new Command(RefreshCommandHandler);
            this.SectionChangedCommand = new Command(this.SectionChangedCommandHandler);
            this.BasicAuthentication = new BasicAuthentication();
        }

        /// <summary>
        /// Gets a fresh navigation service and starts initialization without waiting, so
        /// construction returns before the header is loaded.
        /// </summary>
        public ZHWelcomeHomeViewModel() : this(false)
        {
            zhNavigationService = DependencyService.Get<IZHNavigationService>(DependencyFetchTarget.NewInstance);
            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// With a header supplied, InitializeAsync skips the header request and only tracks the
        /// page.
        /// </summary>
        public ZHWelcomeHomeViewModel(ZHHeaderItem zhHeaderItem, IZHNavigationService zhNavigationService) : this(false)
        {
            this.ZHHeaderItem = zhHeaderItem;
            this.zhNavigationService = zhNavigationService;

            InitializeAsync().ConfigureAwait(false);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Nothing here reloads the web content, so with a header already set a refresh only waits
        /// briefly and tracks the page again.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (zhHeaderItem == null)
            {
                await LoadZHHeaderAsync();
            }

            // Even when the header step is skipped, tracking happens after an awaited
            // one-millisecond delay rather than synchronously.
            await Task.Delay(1);

            this.TrackPage();
        }


        #endregion

        #region Private methods       

        private async Task LoadZHHeaderAsync()
        {
            try
            {
                // Passes invalidateCache, which is true from the first refresh on. A null header
                // leaves ZHHeaderItem as it was.
                var header = await zhService.GetHeaderAsync(new ZHHeaderRequest(), invalidateCache);

                if (header != null)
                {
                    this.ZHHeaderItem = new ZHHeaderItem(header);

                    this.ZHHeaderItem.MarkSectionAsSelected(ZHSectionType.WelcomeHome);
                }
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }   

        private async Task RefreshAsync()
        {
            IsRefreshing = true;

            // Set before InitializeAsync so this header request and every later one pass true.
            invalidateCache = true;

            await InitializeAsync();

            IsRefreshing = false;
        }

        private async Task NavigateToSectionAsync()
        {
            try
            {
                // A null navigation service or a failed navigation is caught and logged.
                await this.zhNavigationService.NavigateAsync(this.Navigation, this.ZHHeaderItem, this.Title, this.FriendlyUrl);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// InitializeAsync calls this on every run, so each refresh records another page view.
        /// </summary>
        public void TrackPage()
        {
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(this.GetTrackUrl(), this.Title));
        }

        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(this.FriendlyUrl))
            {
                var url = "/zhtaqc/welcomehome";
                var routes = new List<string>
                {
                    "/zhtaqc"
                };
                var trackingUrl = Services.FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, routes, string.Empty);
                // A substring test: a derived URL that already contains "welcomehome" anywhere is
                // left alone; otherwise "/welcomehome" is appended.
                if (!trackingUrl.Contains("welcomehome"))
                {
                    trackingUrl += "/welcomehome";
                }

                return trackingUrl;
            }

            // For example, "/home" becomes "/home/welcomehome", while "/home/welcomehome" is
            // returned unchanged.
            if (!this.FriendlyUrl.Contains("welcomehome"))
            {
                return this.FriendlyUrl + "/" + "welcomehome";
            }

            return this.FriendlyUrl;
        }
        #endregion

        #region EvenHandlers

        private void RefreshCommandHandler()
        {
            // Starts the refresh without waiting for it to finish.
            this.RefreshAsync().ConfigureAwait(false);
        }

        private void SectionChangedCommandHandler()
        {
            this.NavigateToSectionAsync().ConfigureAwait(false);
        }

        #endregion
    }
}
