/*
 * Declares an empty content page base whose binding context type is TBContactCustomViewModel.
 */
using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBContactCustomPageXaml : ModelBoundContentPage<TBContactCustomViewModel> { }
}
