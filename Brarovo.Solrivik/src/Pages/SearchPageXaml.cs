/*
 * Generic base binding the search page to its SearchViewModel.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class SearchPageXaml : ModelBoundContentPage<SearchViewModel>
    {
    }
}
