/*
 * Base class that binds the filter page to WSShareCarFilterViewModel via ModelBoundContentPage;
 * its constructor adds nothing.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSShareCarFilterPageXaml : ModelBoundContentPage<WSShareCarFilterViewModel>
    {
        public WSShareCarFilterPageXaml()
        {
        }
    }
}
