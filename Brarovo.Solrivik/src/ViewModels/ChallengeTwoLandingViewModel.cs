/*
 * Backs the second challenge's landing page with a single command. The command opens the
 * challenge's form route in a full-screen hybrid web modal on the root page. Unlike the third
 * challenge's flow, it sends no terms request and leaves the navigation stack as it is afterwards.
 * The item comes in through the constructor and must be set before the command runs.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.ViewModels
{
    public class ChallengeTwoLandingViewModel : BaseViewModel
    {
        #region Properties

        ChangemakerChallengeItem changemakerChallengeItem;
        public ChangemakerChallengeItem ChangemakerChallengeItem
        {
            get { return changemakerChallengeItem; }
            set { SetProperty(ref changemakerChallengeItem, value); }
        }

        #endregion

        #region Commands

        public ICommand GoToChallengeCommand { get; set; }

        #endregion

        private readonly IChangemakerService changemakerService = DependencyService.Get<IChangemakerService>();
        private readonly IDownloadService downloadService = DependencyService.Get<IDownloadService>();

        #region Constructors

        public ChallengeTwoLandingViewModel() : base()
        {
            this.GoToChallengeCommand = new Command(GoToChallengeCommandHandler);
        }
        /// <summary>
        /// Chains to the parameterless constructor so the command exists before the item is stored.
        /// </summary>
        public ChallengeTwoLandingViewModel(ChangemakerChallengeItem changemakerChallengeItem) : this()
        {
            this.ChangemakerChallengeItem = changemakerChallengeItem;
        }

        #endregion

        #region Commands handlers methods

        private async Task GoToChallengeCommandAsync()
        {
            // RouteChallenge is read from the item. If no item was assigned, the returned task
            // faults here before the modal is built.
            string urlForm = ChangemakerChallengeItem.RouteChallenge;

            // The modal shows no navigation bar and ignores safe-area insets; a new
            // BasicAuthentication is passed with a null second argument.
            await RootPage.Instance().ShowModalAsync(new HybridWebPage()
            {
                BindingContext = new HybridWebViewModel(urlForm, null, new BasicAuthentication())
                {
                    HasNavigationBar = false,
                    NotUseSafeArea = true
                },
            });
        }
        /// <summary>
        /// Starts the async method and returns at once, which fits Command's void action.
        /// </summary>
        private void GoToChallengeCommandHandler()
        {
            GoToChallengeCommandAsync().ConfigureAwait(false);
        }
        #endregion     
    }
}
