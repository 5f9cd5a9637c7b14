/*
 * Declares a content page tied to WSActivityResultsViewModel through its generic base; its
 * constructor adds no setup of its own.
 */
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading;
using FFImageLoading.Transformations;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSActivityResultsPageXaml : ModelBoundContentPage<WSActivityResultsViewModel>
    {
        public WSActivityResultsPageXaml()
        {
        }
    }
}
