/*
 * Declares a page whose generic base class takes WSMyAreaViewModel; the page adds no logic of its
 * own.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSMyAreaPageXaml : ModelBoundContentPage<WSMyAreaViewModel>
    {
        public WSMyAreaPageXaml()
        {
        }
    }
}
