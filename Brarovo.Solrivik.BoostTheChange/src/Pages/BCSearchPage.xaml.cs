/*
 * Runs a search screen that, while visible, keeps the status bar dark, hides the root page's
 * bottom menu and forwards two messaging-center messages to the view model's detail navigation.
 * Each handler and subscription added on appearing is removed on disappearing.
 */
namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public partial class BCSearchPage : BCSearchPageXaml, IClosable
    {
        public BCSearchPage()
        {
            this.InitializeComponent();
            // The subcategory chips are built by the template in the page's other part.
            this.SubcategoriesList.ItemTemplate = this.CreateSubcategoryTemplate();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.statusBarStyleManager.SetDarkTheme();
            // The event is reached through the type, so it is static; without the removal in
            // OnDisappearing it would keep calling this page after it leaves.
            Brarovo.Solrivik.BoostTheChange.ViewModels.BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.HideBottomMenu();
            // These method groups are bound to the BindingContext current at this point, so a
            // context set later still leaves messages going to the old one.
            MessagingCenter.Subscribe<Model.ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE", this.BindingContext.GoToObservationDetail);
            MessagingCenter.Subscribe<Model.BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT", this.BindingContext.ProjectDetail);
            this.SearchEntry.Focus();
        }

        protected override void OnDisappearing()
        {
            Brarovo.Solrivik.BoostTheChange.ViewModels.BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            MessagingCenter.Unsubscribe<Model.ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
            MessagingCenter.Unsubscribe<Model.BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT");
            // Only results of the three listed types have their translated text reset; other types
            // are left as they are, and a null page item or list skips the loop.
            if (this.BindingContext.SearchResultsPageItem?.SearchResults != null)
            {
                foreach (var result in this.BindingContext.SearchResultsPageItem.SearchResults)
                {
                    if (result is Model.ObservationItem item)
                    {
                        item.TranslatedDescription = null;
                    }
                    else if (result is Model.ObservationSummaryItem itemSummary)
                    {
                        itemSummary.TranslatedTitle = null;
                    }
                    else if (result is Model.BCProjectItem projectItem)
                    {
                        projectItem.TranslatedTitle = null;
                    }
                }
            }
            
            base.OnDisappearing();
        }

        public async Task Close()
        {
            await this.Navigation.PopAsync(false);
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            this.statusBarStyleManager.SetDarkTheme();
        }

        private void Close_Tapped(object sender, EventArgs e) => this.Close();
    }
}
