/*
 * Declares a page typed through its generic base to LocalsArticleDetailViewModel, adding only an
 * empty constructor.
 */
using Brarovo.Solrivik.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Brarovo.Solrivik.Pages
{
    public class LocalsArticleDetailPageXaml : ModelBoundContentPage<LocalsArticleDetailViewModel>
    {
        /// <summary>
        /// Empty body, so all construction work comes from the base constructor.
        /// </summary>
        public LocalsArticleDetailPageXaml()
        {
        }
    }
}
