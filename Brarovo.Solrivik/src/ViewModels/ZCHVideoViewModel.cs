/*
 * Loads the landing content for the ZCH challenge video screen and then moves on to the ZCH home
 * page. InitializeAsync fetches the landing item through the service, using the configured
 * "landingContentId", and then sets IsInitialized. Initialize runs the same work on a thread-pool
 * task and blocks until it finishes. NavigateToZCHHomePageCommand first raises StopVideoRequested,
 * then pushes a ZCHHomePage that receives LandingItem when it was loaded. Each landing fetch
 * reports a page view to Google Analytics, whether it succeeded or not.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZCHVideoViewModel : Brarovo.Solrivik.Comun.ViewModels.BaseViewModel
    {
        private bool isInitialized;
        public bool IsInitialized
        {
            get => isInitialized;
            set => SetProperty(ref isInitialized, value);
        }

        private ZCHLandingItem landingItem;
        public ZCHLandingItem LandingItem
        {
            get => landingItem;
            set => SetProperty(ref landingItem, value);
        }

        public IZCHService ZCHService { get; private set; }
        public ICommand NavigateToZCHHomePageCommand { get; private set; }

        public ZCHVideoViewModel() : base(null)
        {
            NavigateToZCHHomePageCommand = new Command(NavigateToZCHHomePageCommandHandler);
            ZCHService = DependencyService.Get<IZCHService>();
        }

        public async Task InitializeAsync()
        {
            LandingItem = await GetLandingItemAsync();
            // Set even when loading failed and LandingItem is null, so it means the attempt has
            // finished, not that content arrived.
            IsInitialized = true;
        }

        public void Initialize()
        {
           // Task.Run keeps the awaited continuations off the caller's synchronization context, so
           // the blocking Wait below does not deadlock against a UI thread.
           var task = Task.Run(async () => await this.InitializeAsync());
           if (!task.IsCompleted)
           {
               task.Wait();
           }
        }

        private async Task<ZCHLandingItem> GetLandingItemAsync()
        {
            var request = new ZCHLandingRequest(ConfigurationFacade.Configuration.ZCH["landingContentId"].ToString());
            ArticleContent response = null;
            try
            {
                response = await ZCHService.GetLandingAsync(request);
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
            finally
            {
                // Placed in finally so the page view is tracked once per call, even when the
                // request throws.
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), TextResources.zch_challenge_boost_your_power));
            }

            // A failed fetch yields null instead of an item; GoToZCHHomePageAsync handles that by
            // building ZCHHomeViewModel with its parameterless constructor.
            return (response == null) ? null : new ZCHLandingItem(response);
        }

        private async Task GoToZCHHomePageAsync()
        {
            ZCHHomeViewModel zchHomeViewModel = LandingItem != null ? new ZCHHomeViewModel(LandingItem): new ZCHHomeViewModel();
            ZCHHomePage zchHomePage = new ZCHHomePage { BindingContext = zchHomeViewModel };
            await Navigation.PushAsync(zchHomePage);
        }

        private string GetTrackUrl()
        {
            var urlFriendly = "/zarachallenge/video";
            var routes = new System.Collections.Generic.List<string>() { "/zarachallenge" };
            // Maps the video path to a friendly analytics URL, with "/zarachallenge" as the only
            // route.
            return FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(urlFriendly, routes, null);
        }

        public event EventHandler StopVideoRequested;
        private void NavigateToZCHHomePageCommandHandler()
        {
            // Raised before navigation so subscribers can stop playback before the new page is
            // pushed. The push is started but not awaited, so the command returns at once.
            StopVideoRequested?.Invoke(this, EventArgs.Empty);
            GoToZCHHomePageAsync().ConfigureAwait(false);
        }

    }
}
