/*
 * Shows the home screen without a navigation bar. On first appearance it starts the view model's
 * home initialization and makes the advertisements list's menu command open the root flyout.
 */
using System.CodeDom.Compiler;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBHomePage : TBHomePageXaml
    {
        public TBHomePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // The returned task is not awaited, so the menu command is wired before initialization
            // finishes.
            this.BindingContext.InitializeHomeAsync().ConfigureAwait(continueOnCapturedContext: false);
            this.AdvertisementsFlowListView.MenuCommand = new Command(this.DisplayMenu);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.AdvertisementsFlowListView.OnDisappearing();
        }

        /// <summary>
        /// The cast throws unless the current root page is a FlyoutPage.
        /// </summary>
        private void DisplayMenu()
        {
            ((FlyoutPage)TBRootPage.CurrentRootPage).IsPresented = true;
        }
    }
}
