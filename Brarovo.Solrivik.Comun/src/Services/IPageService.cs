using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Enums;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Opens the app's sections; reuseInstance is true by default, so an open instance is used
    /// again.
    /// </summary>
    public interface IPageService
    {
        void OpenInet(bool reuseInstance = true, Page page = null);

        Task OpenInetAsync(bool reuseInstance = true, Page page = null);

        Task OpenTablonAsync();

        /// <summary>
        /// The pageType picks the section; title, url and param are optional.
        /// </summary>
        Task OpenInStoriesAsync(InStoriesPageType pageType,
                                           string title = null,
                                           string url = null,
                                           bool isUserActivate = false,
                                           string param = null);

        void OpenInetHome(bool reuseInstance = true, Page page = null);

        Task OpenWeShareAsync(WeSharePageType pageType, string parameters = null, string title = null, string url = null);

        /// <summary>
        /// Closes the session when credentials are not valid.
        /// </summary>
        Task CloseSessionInvalidCredentialsAsync();

        bool IsNotInet();

        Task OpenBoostTheChangeAsync(BoostTheChangePageType pageType = BoostTheChangePageType.HOME, string param = null);

        /// <summary>
        /// Hide or show the app's slide-up menu.
        /// </summary>
        void HideMenu();

        void ShowMenu();

        bool SlideUpMenuIsVisible();

        /// <summary>
        /// The navigation of the app's own page stack.
        /// </summary>
        INavigation GetNavigationRootPage();

        /// <summary>
        /// Adds or removes a handler of the app's theme changes.
        /// </summary>
        void SubscribeToUpdateOSAppTheme(System.EventHandler<OSAppTheme> handler);

        void UnsubscribeToUpdateOSAppTheme(System.EventHandler<OSAppTheme> handler);
    }
}
