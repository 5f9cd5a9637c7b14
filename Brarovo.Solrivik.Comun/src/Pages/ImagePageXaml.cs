/*
 * Non-generic base that binds ImagePage to an ImageViewModel through ModelBoundContentPage.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Pages
{
    public class ImagePageXaml : ModelBoundContentPage<ImageViewModel>
    {
        public ImagePageXaml()
        {
        }
    }
}
