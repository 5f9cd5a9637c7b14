/*
 * Page tied to TravelInCityViewModel through its generic base; adds no code itself.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
	public class TravelInCityPageXaml : ModelBoundContentPage<TravelInCityViewModel>
	{
		public TravelInCityPageXaml() 
		{
		}
	}
}
