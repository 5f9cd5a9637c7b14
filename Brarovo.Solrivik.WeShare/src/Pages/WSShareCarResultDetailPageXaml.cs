/*
 * Declares the detail page through an intermediate base class that binds it to
 * WSShareCarResultDetailViewModel via ModelBoundContentPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.WeShare.ViewModels;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using PanCardView.Processors;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSShareCarResultDetailPage : WSShareCarResultDetailPageXaml
    {
    }

    public partial class WSShareCarResultDetailPageXaml : ModelBoundContentPage<WSShareCarResultDetailViewModel>
    {
        /// <summary>
        /// Adds no steps beyond the implicit call to the base class constructor.
        /// </summary>
        public WSShareCarResultDetailPageXaml()
        {
        }
    }
}
