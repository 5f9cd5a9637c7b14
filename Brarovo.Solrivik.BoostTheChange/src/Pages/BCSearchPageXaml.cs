using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// Closes the generic base over BCSearchViewModel, so the XAML page derives from a
    /// non-generic type.
    /// </summary>
    public class BCSearchPageXaml : ModelBoundContentPage<BCSearchViewModel>
    {
        public BCSearchPageXaml()
        {
        }
    }
}
