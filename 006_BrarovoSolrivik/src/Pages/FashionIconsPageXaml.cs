using Brarovo.TABLON.Controls;
using Xamarin.Forms;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Essentials;
using ARE = global::ApplicationResources;
using Brarovo.Solrivik.Helpers;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Page behaviour comes from ModelBoundContentPage, which binds it to FashionIconsViewModel.
    /// </summary>
    public class FashionIconsPageXaml : ModelBoundContentPage<FashionIconsViewModel>
    {
        public FashionIconsPageXaml()
        {
        }
    }
}
