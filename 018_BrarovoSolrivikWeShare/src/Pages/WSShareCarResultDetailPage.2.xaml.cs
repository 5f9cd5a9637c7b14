using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.WeShare.ViewModels;
using Brarovo.Solrivik.WeShare.Models;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using Brarovo.Solrivik.WeShare.Pages.Recommendations;
using Brarovo.Solrivik.WeShare.Pages.Carpooling.ShareCar;
using Rg.Plugins.Popup.Services;
using PanCardView.Processors;
using Brarovo.Solrivik.WeShare.Pages.Carpooling.SearchCar;
using Xamarin.Forms.Maps;
using Brarovo.Solrivik.WeShare.Helpers;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSShareCarResultDetailPage : WSShareCarResultDetailPageXaml
    {
    }

    public partial class WSShareCarResultDetailPageXaml : ModelBoundContentPage<WSShareCarResultDetailViewModel>
    {
        /// <summary>
        /// This non-generic class fixes ModelBoundContentPage to WSShareCarResultDetailViewModel,
        /// so WSShareCarResultDetailPage can derive from it without giving a type argument.
        /// </summary>
        public WSShareCarResultDetailPageXaml()
        {
        }
    }
}
