/*
 * Declares a content page whose generic base type is parameterized with MorelessListViewModel.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	public class MorelessListPageXaml : ModelBoundContentPage<MorelessListViewModel>
	{
		public MorelessListPageXaml()
		{
		}
	}
}
