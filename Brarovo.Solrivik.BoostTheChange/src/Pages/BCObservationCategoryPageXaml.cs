/*
 * Declares a page type tied, through its generic base, to the observation category view model.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCObservationCategoryPageXaml : ModelBoundContentPage<BCObservationCategoryViewModel>
    {
        /// <summary>
        /// Adds no setup of its own beyond the implicit base constructor call.
        /// </summary>
        public BCObservationCategoryPageXaml()
        {
        }
    }
}
