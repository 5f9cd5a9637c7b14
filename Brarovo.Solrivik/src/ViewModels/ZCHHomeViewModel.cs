/*
 * Loads and holds what the challenge home binds to: a logo taken from configuration, plus a
 * landing and a list of challenges fetched through IZCHService. Construction starts the load
 * without awaiting it, and RefreshCommand reruns the same load with IsRefreshing set around it.
 * The landing is fetched only while none is set, and the challenges are fetched every time. On a
 * failure the error is logged and the bound values keep their previous state.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The challenge home shown after the intro video: the landing and the list of challenges; a
    /// challenge opens its comments.
    /// </summary>
    public class ZCHHomeViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once for each view model instance, when the instance is created.
        /// </summary>
        private readonly IZCHService zchService = DependencyService.Get<IZCHService>();

        private string logoNavigationBar;
        private bool isRefreshing;
        private ZCHLandingItem landingItem;
        private ObservableCollection<ZCHChallengeItem> challenges;

        public string LogoNavigationBar
        {
            get => logoNavigationBar;
            set => SetProperty(ref logoNavigationBar, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public ZCHLandingItem LandingItem
        {
            get => landingItem;
            set => SetProperty(ref landingItem, value);
        }

        public ObservableCollection<ZCHChallengeItem> Challenges
        {
            get => challenges;
            set => SetProperty(ref challenges, value);
        }

        public ICommand RefreshCommand { get; }

        public ICommand ChallengeTappedCommand { get; }

        /// <summary>
        /// Without a landing from the video page, the landing is loaded here too.
        /// </summary>
        public ZCHHomeViewModel() : base(null)
        {
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.ZCH["imageNavigationBar"].ToString());
            // The returned task is discarded; both loads catch and log their own exceptions.
            RefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));
            // Each tap builds a fresh ZCHCommentsViewModel for the tapped item, and nothing here
            // waits for the push to finish.
            ChallengeTappedCommand = new Command<ZCHChallengeItem>(challenge => Navigation.PushAsync(new Pages.ZCHCommentsPage { BindingContext = new ZCHCommentsViewModel(challenge) }).ConfigureAwait(false));
            // This runs synchronously up to its first await. The null check in InitializeAsync
            // therefore happens here, before the landing constructor assigns its argument, so the
            // landing request is sent in that case too.
            InitializeAsync().ConfigureAwait(false);
        }

        public ZCHHomeViewModel(ZCHLandingItem landingItem) : this()
        {
            LandingItem = landingItem;
        }

        private async Task InitializeAsync()
        {
            if (LandingItem == null)
            {
                await LoadLandingAsync();
            }
            await LoadChallengesAsync();
        }

        private async Task LoadLandingAsync()
        {
            try
            {
                var content = await zchService.GetLandingAsync(new ZCHLandingRequest(ConfigurationFacade.Configuration.ZCH["landingContentId"].ToString()));
                // A landing given by the video page meanwhile is kept.
                if (content != null && LandingItem == null)
                {
                    LandingItem = new ZCHLandingItem(content);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadChallengesAsync()
        {
            try
            {
                // IsRefreshing is true only during RefreshAsync, so the service gets false on the
                // first load and true on a pull to refresh.
                var page = await zchService.GetChallengesAsync(new ZCHChallengesRequest(ConfigurationFacade.Configuration.ZCH["challengeStructureId"].ToString()), IsRefreshing);
                // A null page or a null Content gives an empty list. The collection is replaced
                // whole rather than edited, so the setter notifies the view once.
                Challenges = new ObservableCollection<ZCHChallengeItem>((page?.Content ?? Enumerable.Empty<ZCHContent>()).Select(c => new ZCHChallengeItem(c)));
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            IsRefreshing = true;
            await InitializeAsync();
            // This line is reached even when a load failed, because both loads swallow their
            // exceptions; otherwise the refresh indicator would stay on.
            IsRefreshing = false;
        }
    }
}
