using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Search page bound to ISSearchViewModel.
    /// </summary>
    public class ISSearchPageXaml : ModelBoundContentPage<ISSearchViewModel>
    {
        public ISSearchPageXaml()
        {
        }
    }
}
