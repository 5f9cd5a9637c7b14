/*
 * Shows a category selection page that hides the standard navigation bar, starts loading
 * categories through its binding context on first appearance, and lets its own navigation bar's
 * left icon pop the page while it is visible.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBSelectCategoryPage : TBSelectCategoryPageXaml
    {
        /// ===============================/// 
        /// STARTING      
        /// =============================== ///
        #region Starting
        public TBSelectCategoryPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        #endregion

        /// ===============================/// 
        /// VIEW OVERRIDES     
        /// =============================== ///
        #region View Overrides

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // The returned task is not awaited, so the page appears before the categories finish
            // loading.
            BindingContext.PullCategories().ConfigureAwait(false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing here and removing in OnDisappearing keeps one handler attached;
            // otherwise each reappearance would add another and pop repeatedly.
            NavigationBar.OnLeftIconClicked += OnBackButtonTapped;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            NavigationBar.OnLeftIconClicked -= OnBackButtonTapped;
        }

        private async void OnBackButtonTapped(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        #endregion
    }
}
