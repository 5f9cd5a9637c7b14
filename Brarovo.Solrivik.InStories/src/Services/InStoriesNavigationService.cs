using System.Threading.Tasks;
using Brarovo.Solrivik.InStories.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Services
{
    /// <summary>
    /// Navigation inside the InStories root page.
    /// </summary>
    public static class InStoriesNavigationService
    {
        /// <summary>
        /// Unwinds the current tab and shows the tab of the given page's type; the root page
        /// builds that tab's page itself.
        /// </summary>
        public static Task ResetCurrentNavigationStackAndNavigateToAsync(Page page)
        {
            return ISRootPage.ResetCurrentNavigationStackAndNavigateToAsync(page.GetType(), false);
        }
    }
}
