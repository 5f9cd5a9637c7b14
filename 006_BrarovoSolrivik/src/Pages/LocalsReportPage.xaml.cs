using Brarovo.Solrivik.Assets.Controllers;
using Brarovo.Solrivik.Controls;
using Brarovo.Solrivik.Controls.Buttons;
using Brarovo.Solrivik.Controls.Templates;
using Brarovo.Solrivik.TemplateSelectors;
using Brarovo.Solrivik.ViewModels;
using Brarovo.InStories.Resources;
using Brarovo.InStories.Service.Controllers;
using Brarovo.WeShare;
using Brarovo.WeShare.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Abstract base that fixes the page's model type to LocalsReportCommentViewModel, so derived
    /// pages share one binding target.
    /// </summary>
    public abstract class LocalsReportCommentPageXaml : ModelBoundContentPage<LocalsReportCommentViewModel>
    {
        /// <summary>
        /// Protected and empty, so only subclasses construct it.
        /// </summary>
        protected LocalsReportCommentPageXaml()
        {
        }
    }
}
