/*
 * Declares a page typed to BCProjectDetailViewModel through its generic base class, adding no
 * behavior of its own.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCProjectDetailPageXaml : ModelBoundContentPage<BCProjectDetailViewModel>
    {
        /// <summary>
        /// Only the base class's parameterless constructor runs here, called implicitly.
        /// </summary>
        public BCProjectDetailPageXaml()
        {

        }
    }
}
