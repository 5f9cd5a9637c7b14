/*
 * Declares a page type that derives from ModelBoundContentPage with TBSelectCategoryViewModel as
 * its type argument and adds no members of its own.
 */
using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBSelectCategoryPageXaml : ModelBoundContentPage<TBSelectCategoryViewModel>
    {
        public TBSelectCategoryPageXaml()
        {
        }
    }
}
