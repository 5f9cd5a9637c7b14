/*
 * Declares a page whose only behaviour comes from its base, typed to TravelInArticleViewModel.
 */
using Brarovo.Solrivik.ViewModels;
using System.Diagnostics.CodeAnalysis;

namespace Brarovo.Solrivik.Pages
{
    public class TravelInArticlePageXaml : ModelBoundContentPage<TravelInArticleViewModel>
    {
        /// <summary>
        /// Adds no setup beyond the implicitly called base constructor.
        /// </summary>
        public TravelInArticlePageXaml()
        {
        }
    }
}
