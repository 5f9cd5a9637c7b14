namespace Brarovo.Solrivik.Pages
{
    using Brarovo.Solrivik.ViewModels;

    /// <summary>
    /// Page type binding ties the notifications inbox to NotificationsListViewModel via the
    /// generic base.
    /// </summary>
    public class NotificationsListPageXaml : ModelBoundContentPage<NotificationsListViewModel>
    {
    }
}
