/*
 * Takes the section currently selected in a locals header and applies it to the view model of the
 * top page on the given navigation stack. It then reloads that view model's articles and tracks
 * the page view.
 */
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    public class LocalsNavigationService : ILocalsNavigationService
    {
        public async Task NavigateAsync(INavigation navigation, LocalsHeaderItem localsHeaderItem, string title, string friendlyUrl)
        {
            if (localsHeaderItem == null)
            {
                return;
            }

            var section = localsHeaderItem.GetCurrentSelectedSectionItem();
            // This only acts when the last page on the stack is bound to a LocalsHomeViewModel.
            // With an empty stack, a null stack or any other binding context, nothing changes.
            var viewModel = navigation.NavigationStack?.LastOrDefault()?.BindingContext as LocalsHomeViewModel;
            if (viewModel != null)
            {
                viewModel.SelectedSection = section;
                await viewModel.LoadArticlesAsync();
                viewModel.TrackPage();
            }
        }
    }
}
