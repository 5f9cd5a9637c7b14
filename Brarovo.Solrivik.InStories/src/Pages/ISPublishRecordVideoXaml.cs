/*
 * Declares a page type deriving from ModelBoundContentPage, with ISPublishRecordVideoViewModel as
 * its type argument, and adds only an empty constructor.
 */
namespace Brarovo.Solrivik.InStories.Pages {
    using Comun.Pages;
    using Brarovo.Solrivik.Comun.Controls;
    using Brarovo.Solrivik.InStories.ContentViews;
    using Brarovo.Solrivik.InStories.Services;
    using Brarovo.Solrivik.InStories.Utils;
    using Brarovo.Solrivik.InStories.ViewModels;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    public class ISPublishRecordVideoXaml : ModelBoundContentPage<Brarovo.Solrivik.InStories.ViewModels.ISPublishRecordVideoViewModel> {
        
        /// <summary>
        /// The constructor has no body, so all setup comes from the base class constructor.
        /// </summary>
        public ISPublishRecordVideoXaml() {
        }
    }
}
