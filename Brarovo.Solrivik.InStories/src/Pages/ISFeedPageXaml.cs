/*
 * Defines a page whose view model type is set by the generic base class argument; the class itself
 * adds no members or behaviour.
 */
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.InStories.ViewModels;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using PanCardView.Controls;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISFeedPageXaml : ModelBoundContentPage<ISFeedPageViewModel>
    {
        /// <summary>
        /// The constructor body is empty, so building the page relies entirely on the base
        /// constructor.
        /// </summary>
        public ISFeedPageXaml()
        {

        }
    }
}
