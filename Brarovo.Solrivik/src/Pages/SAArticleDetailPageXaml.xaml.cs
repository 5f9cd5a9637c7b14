/*
 * Page type that supplies SAArticleDetailViewModel to ModelBoundContentPage and adds only an empty
 * constructor.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class SAArticleDetailPageXaml : ModelBoundContentPage<SAArticleDetailViewModel>
    {
        public SAArticleDetailPageXaml()
        {
        }
    }
}
