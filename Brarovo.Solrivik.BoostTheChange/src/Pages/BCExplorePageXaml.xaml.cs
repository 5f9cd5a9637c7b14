/*
 * Declares a page whose base class is given BCExploreViewModel as its type argument.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCExplorePageXaml : ModelBoundContentPage<BCExploreViewModel>
    {
        /// <summary>
        /// The constructor adds no setup of its own.
        /// </summary>
        public BCExplorePageXaml()
        {
        }
    }
}
