/*
 * Page type deriving from ModelBoundContentPage, parameterized with TravelInMapViewModel; it adds
 * no members of its own.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class TravelInMapPageXaml : ModelBoundContentPage<TravelInMapViewModel>
    {
        /// <summary>
        /// Empty body, so only the base parameterless constructor runs.
        /// </summary>
        public TravelInMapPageXaml() { }
    }
}
