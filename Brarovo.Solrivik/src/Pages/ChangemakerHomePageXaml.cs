using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Binds the page to ChangemakerHomeViewModel through the generic base; it adds nothing.
    /// </summary>
    public abstract class ChangemakerHomePageXaml : ModelBoundContentPage<ChangemakerHomeViewModel>
    {
        protected ChangemakerHomePageXaml()
        {
        }
    }
}
