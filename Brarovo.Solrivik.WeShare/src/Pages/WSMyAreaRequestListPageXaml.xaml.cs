/*
 * Declares a page whose generic base ties it to WSMyAreaRequestListViewModel; it adds no members.
 */
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSMyAreaRequestListPageXaml : ModelBoundContentPage<WSMyAreaRequestListViewModel>
    {
        /// <summary>
        /// Does nothing itself; only the base class's parameterless constructor runs.
        /// </summary>
        public WSMyAreaRequestListPageXaml()
        {
        }
    }
}
