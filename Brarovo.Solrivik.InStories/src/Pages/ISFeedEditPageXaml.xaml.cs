/*
 * Declares a page type that derives from ModelBoundContentPage, with ISFeedEditViewModel as its
 * type argument.
 */
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISFeedEditPageXaml : ModelBoundContentPage<ISFeedEditViewModel>
    {
       
        /// <summary>
        /// The empty body adds no setup, so only the base parameterless constructor runs.
        /// </summary>
        public ISFeedEditPageXaml()
        {
           
        }
    }
}
