/*
 * Declares the empty content page base, bound to TBHomeViewModel, that TBHomePage extends.
 */
using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBHomePageXaml : ModelBoundContentPage<TBHomeViewModel> { }
}
