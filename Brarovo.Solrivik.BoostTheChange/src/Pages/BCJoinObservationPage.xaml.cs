/*
 * Shows a join screen that, while visible, keeps the status bar dark, hides the root page's bottom
 * menu, and picks group or single-observation wording for its two labels. A theme-change handler
 * is attached on appearing and detached on disappearing.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCJoinObservationPage : BCJoinObservationPageXaml
    {
        #region Constructor
        public BCJoinObservationPage()
        {
            InitializeComponent();
        }
        #endregion

        #region View lifecycle
        protected override void OnAppearing()
        {
            base.OnAppearing();
            statusBarStyleManager.SetDarkTheme();
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.HideBottomMenu();
            // MainObservation takes priority. Otherwise ObservationSummary decides, and a null
            // summary or a false HasGroup gives the observation texts.
            if (BindingContext.MainObservation != null)
            {
                InfoLabel.Text = BindingContext.MainObservation?.HasGroup ?? false ? TextResources.bc_join_group : TextResources.bc_join_observation;
                QuestionLabel.Text = BindingContext.MainObservation?.HasGroup ?? false ? TextResources.bc_join_question_group : TextResources.bc_join_question_observation;
            }
            else
            {
                InfoLabel.Text = BindingContext.ObservationSummary?.HasGroup ?? false ? TextResources.bc_join_group : TextResources.bc_join_observation;
                QuestionLabel.Text = BindingContext.ObservationSummary?.HasGroup ?? false ? TextResources.bc_join_question_group : TextResources.bc_join_question_observation;
            }
        }

        protected override void OnDisappearing()
        {
            // Removing the handler balances the subscription made in OnAppearing, so repeated
            // visits never stack handlers on the static event.
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            base.OnDisappearing();
        }
        
        /// <summary>
        /// Runs on each OS theme change while the page is shown and reapplies the dark status bar
        /// style.
        /// </summary>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }
        #endregion
    }
}
