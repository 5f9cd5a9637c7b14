/*
 * Declares a page class whose generic base takes ISDownloadViewModel; it adds nothing beyond an
 * empty constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISDownloadPageXaml : ModelBoundContentPage<ISDownloadViewModel>
    {
        #region Constructor

        public ISDownloadPageXaml()
        {
        }

        #endregion
    }
}
