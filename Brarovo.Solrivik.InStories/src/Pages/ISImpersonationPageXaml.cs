/*
 * Page deriving from ModelBoundContentPage typed on ISImpersonationViewModel, adding no behaviour
 * of its own.
 */
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISImpersonationPageXaml : ModelBoundContentPage<ISImpersonationViewModel>
    {
        public ISImpersonationPageXaml()
        {
        }
    }
}
