using Brarovo.Solrivik.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Xamarin.ComponentModel;
using Brarovo.Solrivik.Resources;
using Brarovo.Solrivik.ComponentModel.Commands;
using Brarovo.Solrivik.Xamarin.Navigation;
using Brarovo.Solrivik.Xamarin.Extensions;
using Brarovo.Solrivik.Xamarin.Converters;
using Brarovo.Solrivik.Xamarin.Controls;
using Brarovo.Solrivik.Xamarin.Controls.Extended;
using Brarovo.Solrivik.InStories.Helpers;
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Page for downloading story content; binds to ISDownloadViewModel through
    /// ModelBoundContentPage, so data and actions come from the view model rather than this class.
    /// </summary>
    public class ISDownloadPageXaml : ModelBoundContentPage<ISDownloadViewModel>
    {
        #region Constructor

        /// <summary>
        /// Empty on purpose: everything is inherited from the base page.
        /// </summary>
        public ISDownloadPageXaml()
        {
        }

        #endregion
    }
}
