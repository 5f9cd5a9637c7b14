using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Abstract base that fixes the page's model type to ZHReportCommentViewModel, so derived
    /// pages share one binding target.
    /// </summary>
    public abstract class ZHReportCommentPageXaml : ModelBoundContentPage<ZHReportCommentViewModel>
    {
        /// <summary>
        /// Protected and empty, so only subclasses construct it.
        /// </summary>
        protected ZHReportCommentPageXaml()
        {
        }
    }
}
