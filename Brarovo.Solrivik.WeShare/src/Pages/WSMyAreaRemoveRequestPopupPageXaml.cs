/*
 * Derives a page from ModelBoundContentPage with WSMyAreaRemoveRequestPopupViewModel as its type
 * argument, adding only an empty constructor.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.WeShare.Service;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSMyAreaRemoveRequestPopupPageXaml : ModelBoundContentPage<WSMyAreaRemoveRequestPopupViewModel>
    {
        /// <summary>
        /// The body is empty, so only the base class's parameterless constructor runs.
        /// </summary>
        public WSMyAreaRemoveRequestPopupPageXaml()
        {
        }
    }
}
