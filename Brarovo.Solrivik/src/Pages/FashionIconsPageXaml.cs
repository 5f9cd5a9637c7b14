/*
 * Declares a page typed to FashionIconsViewModel through its generic base class; its constructor
 * is empty, so it adds no behavior of its own.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.Pages
{
    public class FashionIconsPageXaml : ModelBoundContentPage<FashionIconsViewModel>
    {
        public FashionIconsPageXaml()
        {
        }
    }
}
