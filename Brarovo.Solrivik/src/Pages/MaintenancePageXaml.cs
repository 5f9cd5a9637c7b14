namespace Brarovo.Solrivik.Pages
{
    using Brarovo.Solrivik.ViewModels;

    /// <summary>
    /// Page type binding ties the maintenance page to MaintenanceViewModel via the generic base.
    /// </summary>
    public class MaintenancePageXaml : ModelBoundContentPage<MaintenanceViewModel>
    {
    }
}
