/*
 * Abstract page with no members of its own, whose base is closed over
 * FashionReportCommentViewModel.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public abstract class FashionReportCommentPageXaml : ModelBoundContentPage<FashionReportCommentViewModel>
    {
        protected FashionReportCommentPageXaml()
        {
        }
    }
}
