/*
 * Defines a page whose generic base class is bound to FashionDetailsCarouselViewModel.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public class FashionDetailCarouselPageXaml : ModelBoundContentPage<FashionDetailsCarouselViewModel>
    {
        /// <summary>
        /// Adds no setup of its own beyond the base constructor.
        /// </summary>
        public FashionDetailCarouselPageXaml()
        {
        }
    }
}
