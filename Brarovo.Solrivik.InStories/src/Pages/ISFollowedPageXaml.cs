/*
 * Ties ModelBoundContentPage to ISFollowedViewModel, adding no behavior beyond the base class.
 */
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
  public class ISFollowedPageXaml : ModelBoundContentPage<ISFollowedViewModel>
  {
    public ISFollowedPageXaml()
    {
    }
  }
}
