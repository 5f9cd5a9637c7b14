/*
 * Declares an abstract page type tied to RecoverPassword1ViewModel through ModelBoundContentPage,
 * adding only a constructor.
 */
using System.CodeDom.Compiler;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public abstract class RecoverPassword1PageXaml : ModelBoundContentPage<RecoverPassword1ViewModel>
    {

        /// <summary>
        /// Protected and empty, so only derived pages construct this.
        /// </summary>
        protected RecoverPassword1PageXaml()
        {
        }

    }
}
