/*
 * Declares a page class over ISFeedDetailViewModel that adds no members beyond its base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISFeedDetailPageXaml : ModelBoundContentPage<ISFeedDetailViewModel>
    {
        /// <summary>
        /// The empty body means any construction work happens in the ModelBoundContentPage
        /// constructor.
        /// </summary>
        public ISFeedDetailPageXaml()
        {
        }
    }
}
