using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Página para la pagina de consejos legales / Terminos y condiciones
    /// </summary>
    public class ISLegalAdvicesPageXaml : ModelBoundContentPage<ISLegalAdvicesViewModel>
    {

        /// <summary>
        /// Adds no setup of its own; everything comes from the base page typed to
        /// ISLegalAdvicesViewModel.
        /// </summary>
        public ISLegalAdvicesPageXaml()
        {
        }
    }
}
