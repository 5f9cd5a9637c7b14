/*
 * Navigates between pages from NavigationProperties, using actions set through
 * SetNavigationActions, and closes the top modal page.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface INavigationService
    {
        void SetNavigationActions(NavigationActions navigationActions);

        Task NavigateAsync(NavigationProperties navigationProperties);

        Task PopModalAsync();
    }
}
