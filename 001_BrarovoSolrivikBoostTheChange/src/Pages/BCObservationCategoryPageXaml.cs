using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Xamarin.Pages.Base;
using Brarovo.Solrivik.Xamarin.Services;
using LocalService.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// Page for picking an observation category; the bound view model supplies the categories and
    /// handles the choice.
    /// </summary>
    public class BCObservationCategoryPageXaml : ModelBoundContentPage<BCObservationCategoryViewModel>
    {
        /// <summary>
        /// Empty constructor; the page adds no setup of its own beyond the base class.
        /// </summary>
        public BCObservationCategoryPageXaml()
        {
        }
    }
}
