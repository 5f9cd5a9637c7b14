/*
 * Xamarin.Forms page typed to ZHOldArticleDetailViewModel through its generic base class, adding
 * no logic of its own.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public class ZHOldArticleDetailPageXaml : ModelBoundContentPage<ZHOldArticleDetailViewModel>
    {
        public ZHOldArticleDetailPageXaml()
        {
        }
    }
}
