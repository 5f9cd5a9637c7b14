/*
 * Declares a page whose generic base takes FashionTrendsViewModel, adding only an empty
 * constructor of its own.
 */
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public class FashionTrendsPageXaml : ModelBoundContentPage<FashionTrendsViewModel>
    {
        public FashionTrendsPageXaml()
        {
        }
    }
}
