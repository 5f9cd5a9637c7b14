/*
 * Declares a page type deriving from the generic content page specialised for the board event view
 * model, adding no members.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using Brarovo.Solrivik.Service;

namespace Brarovo.Solrivik.Pages
{
    public class BoardEventPageXaml : ModelBoundContentPage<ViewModels.BoardEventViewModel>
    {
        /// <summary>
        /// All setup comes from the base class's parameterless constructor.
        /// </summary>
        public BoardEventPageXaml()
        {
        }
    }
}
