/*
 * Page type specialising ModelBoundContentPage for WSDownloadViewModel; it adds no behaviour
 * itself.
 */
namespace Brarovo.Solrivik.WeShare.Pages
{
    using Brarovo.Solrivik.WeShare.ViewModels;

    public class WSDownloadPageXaml : ModelBoundContentPage<WSDownloadViewModel>
    {
        public WSDownloadPageXaml()
        {
        }
    }
}
