/*
 * Declares a page bound to TBAdvertisementsViewModel that adds no behavior of its own, so
 * page-view reporting on appearing comes entirely from its base class.
 */
using Brarovo.Solrivik.Tablon.Pages;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    /// <summary>
    /// Página que muestra los tablones del usuario
    /// </summary>
    public class TBUserAdvertisementsPageXaml : ModelBoundContentPage<TBAdvertisementsViewModel>
    {
        /// <summary>
        /// Never calls SetGoogleAnalyticsParameters, so the page-view call passes an unassigned
        /// parameter array.
        /// </summary>
        public TBUserAdvertisementsPageXaml()
        {
        }
    }
}
