using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    /// <summary>
    /// Non-generic base so the menu's XAML root element can name it; fixes the bound view model to
    /// TBMenuViewModel.
    /// </summary>
    public class TBMenuRootPageXaml : ModelBoundContentPage<TBMenuViewModel> { }
}
