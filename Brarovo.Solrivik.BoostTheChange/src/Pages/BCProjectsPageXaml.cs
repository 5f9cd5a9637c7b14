/*
 * Gives BCProjectsPage its base type, a ModelBoundContentPage typed to BCProjectsViewModel, with
 * an empty constructor.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
	public class BCProjectsPageXaml : ModelBoundContentPage<BCProjectsViewModel>
	{
    public BCProjectsPageXaml()
    {
    }
  }
}
