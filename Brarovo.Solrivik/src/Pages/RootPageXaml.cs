namespace Brarovo.Solrivik.Pages
{
    using Brarovo.Solrivik.ViewModels;

    /// <summary>
    /// Page type binding ties the root page to the menu's MenuViewModel via the generic base.
    /// </summary>
    public class RootPageXaml : Comun.Pages.ModelBoundContentPage<MenuViewModel>
    {
    }
}
