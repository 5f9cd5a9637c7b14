namespace Brarovo.Solrivik.Pages
{
    using Brarovo.Solrivik.ViewModels;

    /// <summary>
    /// Page type binding ties the update page to UpdateViewModel via the generic base.
    /// </summary>
    public class UpdatePageXaml : ModelBoundContentPage<UpdateViewModel>
    {
    }
}
