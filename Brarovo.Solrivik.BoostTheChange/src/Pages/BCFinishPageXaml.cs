/*
 * Declares a page typed to BCFinishViewModel through its generic base, adding no members.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCFinishPageXaml : ModelBoundContentPage<BCFinishViewModel>
    {
        /// <summary>
        /// Does no setup beyond the implicit base constructor call.
        /// </summary>
        public BCFinishPageXaml()
        {
        }
    }
}
