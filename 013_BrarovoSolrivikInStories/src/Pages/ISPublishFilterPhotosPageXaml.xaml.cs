using Xamarin.Forms.Xaml;

using Brarovo.Solrivik.Comun.Bases;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Modelos.Proxy.Json;
using Comun.Helpers;
using Brarovo.Solrivik.Comun.Tiendas;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Page bound to ISPublishFilterPhotosViewModel through ModelBoundContentPage; this class adds
    /// no behaviour of its own.
    /// </summary>
    public class ISPublishFilterPhotosPageXaml : ModelBoundContentPage<ISPublishFilterPhotosViewModel>
    {
        public ISPublishFilterPhotosPageXaml()
        {
        }
    }
}
