/*
 * Declares a page type whose base class takes BCChoosePhotoViewModel as its type argument.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCChoosePhotoPageXaml : ModelBoundContentPage<BCChoosePhotoViewModel>
    {
        /// <summary>
        /// Only the implicit base constructor runs here; this constructor adds no setup.
        /// </summary>
        public BCChoosePhotoPageXaml()
        {


        }
    }
}
