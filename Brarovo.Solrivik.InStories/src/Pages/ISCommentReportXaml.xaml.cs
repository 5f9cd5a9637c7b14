/*
 * Declares a page that passes ISCommentReportViewModel to ModelBoundContentPage and adds no
 * members of its own.
 */
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISCommentReportXaml : ModelBoundContentPage<ISCommentReportViewModel>
    {
        /// <summary>
        /// The body is empty, so the implicit base constructor does all the construction work.
        /// </summary>
        public ISCommentReportXaml()
        {
        }
    }
}
