/*
 * Abstract page base that fixes ModelBoundContentPage's type argument to
 * InquietosReportCommentViewModel for derived pages.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public abstract class InquietosReportCommentPageXaml : ModelBoundContentPage<InquietosReportCommentViewModel>
    {
        /// <summary>
        /// Protected, so only derived pages construct it; it adds no setup.
        /// </summary>
        protected InquietosReportCommentPageXaml()
        {
        }
    }
}
