/*
 * Binds an articles view model to a content page, adding no behavior.
 */
using Xamarin.Forms;

using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
  public class ArticlesPageXaml : ModelBoundContentPage<ArticlesViewModel>
  {
    public ArticlesPageXaml()
    {
    }
  }
}
