/*
 * Defines a page class whose generic base takes InfographicViewModel, adding no logic.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public class InfographicPageXaml : ModelBoundContentPage<InfographicViewModel>
    {
        public InfographicPageXaml()
        {
        }
    }
}
