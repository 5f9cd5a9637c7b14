/*
 * Declares a page typed to the error-report view model, adding no behavior of its own.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSReportErrorPageXaml : ModelBoundContentPage<WSReportErrorViewModel>
    {
        public WSReportErrorPageXaml()
        {
        }
    }
}
