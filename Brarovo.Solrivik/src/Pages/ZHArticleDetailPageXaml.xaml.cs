/*
 * Declares a Xamarin.Forms page typed to ZHArticleDetailViewModel through ModelBoundContentPage,
 * adding no members or behavior of its own.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public class ZHArticleDetailPageXaml : ModelBoundContentPage<ZHArticleDetailViewModel>
    {
        public ZHArticleDetailPageXaml()
        {
        }
    }
}
