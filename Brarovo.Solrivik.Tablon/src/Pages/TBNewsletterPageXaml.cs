using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Tablon.Services;
using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    /// <summary>
    /// Página de detalle de Envio Masivo Personalizable
    /// </summary>
    public class TBNewsletterPageXaml : ModelBoundContentPage<TBNewsletterViewModel>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TBNewsletterPageXaml()
        {            
        }
    }
}
