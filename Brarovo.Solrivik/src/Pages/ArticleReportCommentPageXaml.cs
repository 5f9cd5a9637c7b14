/*
 * Abstract page base that fixes ModelBoundContentPage's type argument to
 * ArticleReportCommentViewModel for derived pages.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public abstract class ArticleReportCommentPageXaml : ModelBoundContentPage<ArticleReportCommentViewModel>
    {
        #region Constructor

        /// <summary>
        /// Protected and empty: only subclasses can call it.
        /// </summary>
        protected ArticleReportCommentPageXaml()
        {
        }

        #endregion
    }
}
