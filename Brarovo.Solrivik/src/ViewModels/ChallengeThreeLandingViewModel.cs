/*
 * Drives the multi-page landing flow for the third challenge. Each navigation command builds the
 * next page (two video pages and four landing pages) and binds it to a new instance of this view
 * model that carries the same ChangemakerChallengeItem, so every page in the flow reads the same
 * item. GoToChallengeCommand ends the flow in three steps: it records terms acceptance through
 * IChangemakerService, shows the challenge's form route in a full-screen hybrid web modal, and
 * then pops the navigation stack to its root. Command handlers start the matching async method and
 * return at once; the page-pushing methods log failures instead of throwing.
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
    public class ChallengeThreeLandingViewModel : BaseViewModel
    {
        #region Properties
        ChangemakerChallengeItem changemakerChallengeItem;
        /// <summary>
        /// Set by the item-taking constructor and handed on to every page this view model opens.
        /// Its RouteChallenge is the address GoToChallengeCommand loads. SetProperty raises change
        /// notification for bindings.
        /// </summary>
        public ChangemakerChallengeItem ChangemakerChallengeItem
        { 
            get { return changemakerChallengeItem; }
            set { SetProperty(ref changemakerChallengeItem, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// All seven commands are assigned in the parameterless constructor, which every
        /// constructor chains to, so every instance has them wired.
        /// </summary>
        public ICommand GoToChallengeCommand { get; set; }
        public ICommand GoToChallengeThreeLanding1PageCommand { get; set; }
        public ICommand GoToChallengeThreeLanding2PageCommand { get; set; }
        public ICommand GoToChallengeThreeLanding3PageCommand { get; set; }
        public ICommand GoToChallengeThreeLanding4PageCommand { get; set; }
        public ICommand GoToChallengeThreeVideo1PageCommand { get; set; }
        public ICommand GoToChallengeThreeVideo2PageCommand { get; set; }
        #endregion

        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService when the instance is created, so each
        /// per-page instance holds its own reference.
        /// </summary>
        private readonly IChangemakerService changemakerService = DependencyService.Get<IChangemakerService>();
        
        #region Constructors

        public ChallengeThreeLandingViewModel() : base()
        {
            this.GoToChallengeCommand = new Command(GoToChallengeCommandHandler);
            this.GoToChallengeThreeVideo1PageCommand = new Command
            (
                GoToChallengeThreeVideo1PageCommandHandler
            );
            this.GoToChallengeThreeVideo2PageCommand = new Command
            (
                GoToChallengeThreeVideo2PageCommandHandler
            );
            this.GoToChallengeThreeLanding1PageCommand = new Command
            (
                GoToChallengeThreeLanding1PageCommandHandler
            );
            this.GoToChallengeThreeLanding2PageCommand = new Command
            (
                GoToChallengeThreeLanding2PageCommandHandler
            );
            this.GoToChallengeThreeLanding3PageCommand = new Command
            (
                GoToChallengeThreeLanding3PageCommandHandler
            );
            this.GoToChallengeThreeLanding4PageCommand = new Command
            (
                GoToChallengeThreeLanding4PageCommandHandler
            );
        }
        /// <summary>
        /// Used by every navigation method below. Chaining to the parameterless constructor first
        /// wires up the commands, and only then is the shared item stored.
        /// </summary>
        public ChallengeThreeLandingViewModel(ChangemakerChallengeItem changemakerChallengeItem) : this()
        {
            this.ChangemakerChallengeItem = changemakerChallengeItem;
        }

        #endregion
        
        #region Commands handlers methods
        /// <summary>
        /// Pushes the first video page onto the current navigation stack. The new view model
        /// receives only the item reference, so its commands and other state start fresh on that
        /// page. The other five push methods follow the same steps with their own page type.
        /// </summary>
        private async Task GoToChallengeThreeVideo1PageCommandAsync()
        {
            try
            {
                ChallengeThreeVideo1Page page = new ChallengeThreeVideo1Page()
                {
                    BindingContext = new ChallengeThreeLandingViewModel(ChangemakerChallengeItem),
                };

                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                // A failed page construction or push is only logged, so the user stays on the
                // current page.
                log.WriteLine(ex);
            }
        }

        private async Task GoToChallengeThreeVideo2PageCommandAsync()
        {
            try
            {

                ChallengeThreeVideo2Page page = new ChallengeThreeVideo2Page()
                {
                    BindingContext = new ChallengeThreeLandingViewModel(ChangemakerChallengeItem),
                };
                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task GoToChallengeThreeLanding1PageCommandAsync()
        {
            try
            {

                ChallengeThreeLanding1Page page = new ChallengeThreeLanding1Page()
                {
                    BindingContext = new ChallengeThreeLandingViewModel(ChangemakerChallengeItem),
                };
                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private async Task GoToChallengeThreeLanding2PageCommandAsync()
        {
            try
            {

                ChallengeThreeLanding2Page page = new ChallengeThreeLanding2Page()
                {
                    BindingContext = new ChallengeThreeLandingViewModel(ChangemakerChallengeItem),
                };
                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private async Task GoToChallengeThreeLanding3PageCommandAsync()
        {
            try
            {

                ChallengeThreeLanding3Page page = new ChallengeThreeLanding3Page()
                {
                    BindingContext = new ChallengeThreeLandingViewModel(ChangemakerChallengeItem),
                };
                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private async Task GoToChallengeThreeLanding4PageCommandAsync()
        {
            try
            {

                ChallengeThreeLanding4Page page = new ChallengeThreeLanding4Page()
                {
                    BindingContext = new ChallengeThreeLandingViewModel(ChangemakerChallengeItem),
                };
                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        /// <summary>
        /// Finishes the challenge flow. The route is read first, so with no item set this line
        /// throws before any request is made or any modal is shown.
        /// </summary>
        private async Task GoToChallengeCommandAsync()
        {
            string urlForm = ChangemakerChallengeItem.RouteChallenge;

            // The configuration entry keyed challengeFormTermsStructureId supplies the id that is
            // wrapped in the terms request on the next line.
            string challengeFormTermsStructureId = ConfigurationFacade.Configuration.Changemaker["challengeFormTermsStructureId"].ToString();
            changemakerService.AcceptTermsAndConditionsAsync(new ChangemakerFormTermsRequest(challengeFormTermsStructureId));
            
            // The form opens as a modal on the root page, with no navigation bar and no safe-area
            // insets. HybridWebViewModel receives a null second argument and a new
            // BasicAuthentication.
            await RootPage.Instance().ShowModalAsync(new HybridWebPage()
            {
                BindingContext = new HybridWebViewModel(urlForm, null, new BasicAuthentication())
                {
                    HasNavigationBar = false,
                    NotUseSafeArea = true
                },
            });
            // Runs once the modal task completes. It removes the landing and video pages pushed
            // earlier, so the user returns to the start of the navigation stack.
            await Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Command takes a void action, so the handler starts the async method and returns without
        /// waiting for it.
        /// </summary>
        private void GoToChallengeCommandHandler()
        {
            GoToChallengeCommandAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The same pattern holds for each of the six page commands: the handler starts the push
        /// and returns, and errors are logged inside the async method.
        /// </summary>
        private void GoToChallengeThreeVideo1PageCommandHandler()
        {
            GoToChallengeThreeVideo1PageCommandAsync().ConfigureAwait(false);
        }
        private void GoToChallengeThreeVideo2PageCommandHandler()
        {
            GoToChallengeThreeVideo2PageCommandAsync().ConfigureAwait(false);
        }
        private void GoToChallengeThreeLanding1PageCommandHandler()
        {
            GoToChallengeThreeLanding1PageCommandAsync().ConfigureAwait(false);
        }
        private void GoToChallengeThreeLanding2PageCommandHandler()
        {
            GoToChallengeThreeLanding2PageCommandAsync().ConfigureAwait(false);
        }
        private void GoToChallengeThreeLanding3PageCommandHandler()
        {
            GoToChallengeThreeLanding3PageCommandAsync().ConfigureAwait(false);
        }
        private void GoToChallengeThreeLanding4PageCommandHandler()
        {
            GoToChallengeThreeLanding4PageCommandAsync().ConfigureAwait(false);
        }
        #endregion  
    }
}
