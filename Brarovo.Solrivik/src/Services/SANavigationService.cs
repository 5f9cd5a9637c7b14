/*
 * Refreshes the home screen for the section currently selected in a header item, acting on the
 * view model bound to the top page of the navigation stack and then recording a page view.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    public class SANavigationService : ISANavigationService
    {
        public async Task NavigateAsync(INavigation navigation, SAHeaderItem saHeaderItem, string title, string friendlyUrl)
        {
            if (saHeaderItem == null)
            {
                return;
            }

            // The last stack entry is the page on top; a null navigation or stack gives a null
            // page, so nothing else runs.
            var page = navigation?.NavigationStack?.LastOrDefault();
            SASectionItem section = saHeaderItem.GetCurrentSelectedSectionItem();

            if (page?.BindingContext is SAHomeViewModel homeViewModel)
            {
                homeViewModel.SelectedSection = section;

                // A collections section loads its sub-sections before their articles, awaited in
                // that order; any other section type loads plain articles.
                if (homeViewModel.SelectedSection?.SASectionType == SASectionType.Collections)
                {
                    homeViewModel.SAIsCollectionPage = true;
                    await homeViewModel.LoadSACollectionsSectionsAsync();
                    await homeViewModel.LoadCollectionArticlesAsync();
                }
                else
                {
                    homeViewModel.SAIsCollectionPage = false;
                    await homeViewModel.LoadArticlesAsync();
                }

                // Runs after loading finishes, in either branch.
                homeViewModel.TrackPage();
            }
        }
    }
}
