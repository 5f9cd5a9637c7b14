/*
 * Lets a page hear that it was navigated into or out of, and whether by push or pop.
 */
namespace Brarovo.Solrivik.Comun.Pages
{
    public enum NavigationSource
    {
        Push,
        Pop
    }

    public interface INavigationEventReceiver
    {
        void OnNavigateIn(NavigationSource source);

        void OnNavigateOut(NavigationSource source);
    }
}
