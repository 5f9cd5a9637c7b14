using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public static class PageExtensions
    {
        /// <summary>
        /// True for the pages of the BoostTheChange module.
        /// </summary>
        public static bool IsBCPage(this Page page)
        {
            return page?.GetType().Namespace?.StartsWith("Brarovo.Solrivik.BoostTheChange") == true;
        }
    }
}
