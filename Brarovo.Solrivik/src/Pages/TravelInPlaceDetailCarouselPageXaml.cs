/*
 * Defines a page whose view model type is TravelInPlaceDetailCarouselViewModel, through the
 * generic ModelBoundContentPage base.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public class TravelInPlaceDetailCarouselPageXaml : ModelBoundContentPage<TravelInPlaceDetailCarouselViewModel>
    {
		/// <summary>
		/// Empty body, so construction only runs the base class's parameterless constructor.
		/// </summary>
		public TravelInPlaceDetailCarouselPageXaml()
		{
        }
    }
}
