/*
 * Defines a page typed to BCRootViewModel through its generic base, adding no members of its own.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCRootPageXaml : ModelBoundContentPage<BCRootViewModel>
    {
        public BCRootPageXaml()
        {
        }
    }
}
